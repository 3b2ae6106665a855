using System.ComponentModel;
using Mvvm.Framework;

using Dratalix.CS.Controls.ColorPicker.Models;


namespace Dratalix.CS.Controls.ColorPicker.ViewModels
{
	/// <summary>
	/// ViewModel for one slider panel.
	/// </summary>
	public class ColorPickerSliderPanelViewModel : ViewModelBase
	{
		#region Constants

		public static readonly string	sTITLE = string.Empty;
		public static readonly double	dVALUE = 0.0;
		public static readonly double	dMINIMUM_VALUE = 0.0;
		public static readonly double	dMAXIMUM_VALUE = 255.0;
		public static readonly string	sTEXT = string.Empty;

		#endregion Constants


		#region Fields

		readonly	IColorPickerSliderPanel	m_model;

		double	m_dMaximumValue;
		double	m_dMinimumValue;

		#endregion Fields


		#region Construction

		/// <summary>
		/// CTOR
		/// </summary>
		public ColorPickerSliderPanelViewModel()
		{
			m_model	= new ColorPickerSliderPanelModel();
			m_model.PropertyChanged	+= OnPropertyChanged;


			m_dMaximumValue	= dMAXIMUM_VALUE;
			m_dMinimumValue	= dMINIMUM_VALUE;
		}

		#endregion Construction


		#region Properties

		public IColorPickerSliderPanel Model
		{
			get
			{
				return m_model;
			}
		}

		public double MaximumValue
		{
			get
			{
				return m_dMaximumValue;
			}
			set
			{
				if (m_dMaximumValue != value)
				{
					m_dMaximumValue = value;
					RaisePropertyChanged("MaximumValue");
				}
			}
		}

		public double MinimumValue
		{
			get
			{
				return m_dMinimumValue;
			}
			set
			{
				if (m_dMinimumValue != value)
				{
					m_dMinimumValue = value;
					RaisePropertyChanged("MinimumValue");
				}
			}
		}

		public string Text
		{
			get
			{
				return m_model.Text;
			}
			set
			{
				if (m_model.Text != value)
				{
					m_model.Text = value;
					RaisePropertyChanged("Text");
				}
			}
		}

		public string Title
		{
			get
			{
				return m_model.Title;
			}
			set
			{
				if (m_model.Title != value)
				{
					m_model.Title = value;
					RaisePropertyChanged("Title");
				}
			}
		}

		public double Value
		{
			get
			{
				return m_model.Value;
			}
			set
			{
				if (m_model.Value != value)
				{
					m_model.Value = value;
					RaisePropertyChanged("Value");
				}
			}
		}

		#endregion Properties


		#region Event Handling Methods

		/// <summary>
		/// Handles, always when the model sends a notification,
		/// that the property has been changed.
		/// It redirects the notification with the changed property name.
		/// </summary>
		/// <param name="_sender">
		/// Send by.
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		protected virtual void OnPropertyChanged(object _sender, PropertyChangedEventArgs _args)
		{
			RaisePropertyChanged(_args.PropertyName);
		}

		#endregion Event Handling Methods


		#region Event Invocating Methods

		/// <summary>
		/// Calls the "PropertyChanged"-event.
		/// </summary>
		/// <param name="_sPropertyName">
		/// Property name that was changed.
		/// </param>
		protected void RaisePropertyChanged(string _sPropertyName)
		{
			NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
		}

		#endregion Event Handling Methods
	}
}
