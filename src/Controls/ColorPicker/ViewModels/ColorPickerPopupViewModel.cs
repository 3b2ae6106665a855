using System;
using System.ComponentModel;
using System.Windows.Media;

using Dratalix.CS.Controls.ColorPicker.Extensions;
using Mvvm.Framework;
using Dratalix.CS.Controls.ColorPicker.Utilities;

using Dratalix.CS.Controls.ColorPicker.Models;


namespace Dratalix.CS.Controls.ColorPicker.ViewModels
{
	/// <summary>
	/// ViewModell for the ColorPickerPopupView.
	/// </summary>
	public class ColorPickerPopupViewModel : ViewModelBase
	{
		#region Constants

		public const string	sPROPERTY_NAME_CURRENT_COLOR		= "CurrentColor";
		public const string	sPROPERTY_NAME_CURRENT_COLOR_BRUSH	= "CurrentColorBrush";
		public const string	sPROPERTY_NAME_CURRENT_COLOR_CODE	= "CurrentColorCode";
		public const string	sPROPERTY_NAME_CURRENT_HSV			= "CurrentHsv";


		#region Color Sliders

		public const string	sPROPERTY_NAME_SHADING_BASE_COLOR_BRUSH	= "ShadingBaseColorBrush";

		#endregion Color Sliders



		private const double	dPERCENT								= 100.0;

		#endregion Constants


		#region Fields

		IColorPickerSliderPanel		m_sliderPanelRed;
		IColorPickerSliderPanel		m_sliderPanelGreen;
		IColorPickerSliderPanel		m_sliderPanelBlue;
		IColorPickerSliderPanel		m_sliderPanelHue;
		IColorPickerSliderPanel		m_sliderPanelSaturation;
		IColorPickerSliderPanel		m_sliderPanelValue;

		Color?						m_clCurrent;
		Brush						m_brCurrent;
		string						m_sCurrentColorCode;
		HsvColor					m_hsvCurrent;

		Brush						m_brShadingBaseColor;

		#endregion Fields


		#region Construction

		/// <summary>
		/// CTOR
		/// </summary>
		public ColorPickerPopupViewModel()
		{
			m_clCurrent             = null;
			m_brCurrent				= new SolidColorBrush(CurrentColor);
			m_sCurrentColorCode		= GetColorCode(CurrentColor);

			var	hsvCurrentColor	= ColorUtil.ColorToHsv(CurrentColor);

			m_hsvCurrent            = hsvCurrentColor;

			UpdateShadingBaseColor(CurrentColor);
		}

		#endregion Construction


		#region Properties

		private readonly Color	clDEFAULT	= Colors.Magenta;

		/// <summary>
		/// The currently selected color.
		/// </summary>
		public Color CurrentColor
		{
			get
			{
				if (m_clCurrent == null)
				{
					return clDEFAULT;
				}


				return m_clCurrent.Value;
			}
			set
			{
				if (m_clCurrent != value)
				{
					m_clCurrent = value;
					RaisePropertyChanged(sPROPERTY_NAME_CURRENT_COLOR);


					m_brCurrent	= new SolidColorBrush(value);
					RaisePropertyChanged(sPROPERTY_NAME_CURRENT_COLOR_BRUSH);


					m_sCurrentColorCode	= GetColorCode(value);
					RaisePropertyChanged(sPROPERTY_NAME_CURRENT_COLOR_CODE);
				}
			}
		}

		/// <summary>
		/// A brush of the current color.
		/// </summary>
		public Brush CurrentColorBrush
		{
			get
			{
				return m_brCurrent;
			}
		}

		/// <summary>
		/// Color code of the current color.
		/// </summary>
		public string CurrentColorCode
		{
			get
			{
				return m_sCurrentColorCode;
			}
		}

		/// <summary>
		/// HSV code of the current color.
		/// </summary>
		public HsvColor CurrentHsv
		{
			get
			{
				return m_hsvCurrent;
			}
			set
			{
				if (m_hsvCurrent != value)
				{
					m_hsvCurrent    = value;
					RaisePropertyChanged(sPROPERTY_NAME_CURRENT_HSV);
				}
			}
		}



		#region Color Sliders

		/// <summary>
		/// A brush of the current shading base color.
		/// </summary>
		public Brush ShadingBaseColorBrush
		{
			get
			{
				return m_brShadingBaseColor;
			}
			set
			{
				if (m_brShadingBaseColor != value)
				{
					m_brShadingBaseColor	= value;
					RaisePropertyChanged(sPROPERTY_NAME_SHADING_BASE_COLOR_BRUSH);
				}
			}
		}

		#endregion Color Sliders

		#endregion Properties


		/// <summary>
		/// Initializes the sliders.
		/// </summary>
		/// <param name="_vmSliderPanelRed">
		/// Red slider.
		/// </param>
		/// <param name="_vmSliderPanelGreen">
		/// Green slider.
		/// </param>
		/// <param name="_vmSliderPanelBlue">
		/// Blue slider.
		/// </param>
		/// <param name="_vmSliderPanelHue">
		/// Hue slider.
		/// </param>
		/// <param name="_vmSliderPanelSaturation">
		/// Saturation slider.
		/// </param>
		/// <param name="_vmSliderPanelValue">
		/// Value slider.
		/// </param>
		public void InitSliderPanels(
									ColorPickerSliderPanelViewModel	_vmSliderPanelRed,
									ColorPickerSliderPanelViewModel	_vmSliderPanelGreen,
									ColorPickerSliderPanelViewModel	_vmSliderPanelBlue,
									ColorPickerSliderPanelViewModel	_vmSliderPanelHue,
									ColorPickerSliderPanelViewModel	_vmSliderPanelSaturation,
									ColorPickerSliderPanelViewModel	_vmSliderPanelValue
								)
		{
			InitSliderPanelViewModelRed(_vmSliderPanelRed);
			InitSliderPanelViewModelGreen(_vmSliderPanelGreen);
			InitSliderPanelViewModelBlue(_vmSliderPanelBlue);

			InitSliderPanelViewModelHue(_vmSliderPanelHue);
			InitSliderPanelViewModelSaturation(_vmSliderPanelSaturation);
			InitSliderPanelViewModelValue(_vmSliderPanelValue);
		}


		#region Methods ( Init stuff )

		private void InitSliderPanelViewModelRed(ColorPickerSliderPanelViewModel _vmSliderPanel)
		{
			#region Security Checks

			if (m_sliderPanelRed != null)
			{
				return;
			}

			#endregion Security Checks


			m_sliderPanelRed		= _vmSliderPanel.Model;
			m_sliderPanelRed.PropertyChanged	+= OnSliderPanelRed_PropertyChanged;
		}

		private void InitSliderPanelViewModelGreen(ColorPickerSliderPanelViewModel _vmSliderPanel)
		{
			#region Security Checks

			if (m_sliderPanelGreen != null)
			{
				return;
			}

			#endregion Security Checks


			m_sliderPanelGreen	= _vmSliderPanel.Model;
			m_sliderPanelGreen.PropertyChanged	+= OnSliderPanelGreen_PropertyChanged;
		}

		private void InitSliderPanelViewModelBlue(ColorPickerSliderPanelViewModel _vmSliderPanel)
		{
			#region Security Checks

			if (m_sliderPanelBlue != null)
			{
				return;
			}

			#endregion Security Checks


			m_sliderPanelBlue		= _vmSliderPanel.Model;
			m_sliderPanelBlue.PropertyChanged	+= OnSliderPanelBlue_PropertyChanged;
		}

		private void InitSliderPanelViewModelHue(ColorPickerSliderPanelViewModel _vmSliderPanel)
		{
			#region Security Checks

			if (m_sliderPanelHue != null)
			{
				return;
			}

			#endregion Security Checks


			m_sliderPanelHue	= _vmSliderPanel.Model;
			m_sliderPanelHue.PropertyChanged += OnSliderPanelHue_PropertyChanged;
		}

		private void InitSliderPanelViewModelSaturation(ColorPickerSliderPanelViewModel	_vmSliderPanel)
		{
			#region Security Checks

			if (m_sliderPanelSaturation != null)
			{
				return;
			}

			#endregion Security Checks


			m_sliderPanelSaturation					= _vmSliderPanel.Model;
			m_sliderPanelSaturation.PropertyChanged	+= OnSliderPanelSaturation_PropertyChanged;
		}

		private void InitSliderPanelViewModelValue(ColorPickerSliderPanelViewModel _vmSliderPanel)
		{
			#region Security Checks

			if (m_sliderPanelValue != null)
			{
				return;
			}

			#endregion Security Checks


			m_sliderPanelValue	= _vmSliderPanel.Model;
			m_sliderPanelValue.PropertyChanged += OnSliderPanelValue_PropertyChanged;
		}

		#endregion Methods ( Init stuff )


		#region Methods ( General Stuff )

		/// <summary>
		/// Gets the six-color code String of the specified color ( "RRGGBB" ).
		/// </summary>
		/// <param name="_cl">
		/// Color to process.
		/// </param>
		/// <returns>
		/// The six-color code String of the specified color ( "RRGGBB" ).
		/// </returns>
		private static string GetColorCode(Color _cl)
		{
			return _cl.ToRgbHexString();
		}

		#endregion Methods ( General Stuff )


		#region Methods ( Events )

		/// <summary>
		/// Called after the user has changed any property in a color slider.
		/// Changes the text of the proper slider textblock and
		/// recalculates the respective other color code data.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		protected virtual void OnSliderPanelRed_PropertyChanged(object _sender, PropertyChangedEventArgs _args)
		{
			RefreshPropertyDependencies_SliderPanelRed(_args.PropertyName);
		}

		/// <summary>
		/// Called after the user has changed any property in a color slider.
		/// Changes the text of the proper slider textblock and
		/// recalculates the respective other color code data.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		protected virtual void OnSliderPanelGreen_PropertyChanged(object _sender, PropertyChangedEventArgs _args)
		{
			RefreshPropertyDependencies_SliderPanelGreen(_args.PropertyName);
		}

		/// <summary>
		/// Called after the user has changed any property in a color slider.
		/// Changes the text of the proper slider textblock and
		/// recalculates the respective other color code data.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		protected virtual void OnSliderPanelBlue_PropertyChanged(object _sender, PropertyChangedEventArgs _args)
		{
			RefreshPropertyDependencies_SliderPanelBlue(_args.PropertyName);
		}

		/// <summary>
		/// Called after the user has changed any property in a color slider.
		/// Changes the text of the proper slider textblock and
		/// recalculates the respective other color code data.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		protected virtual void OnSliderPanelHue_PropertyChanged(object _sender, PropertyChangedEventArgs _args)
		{
			RefreshPropertyDependencies_SliderPanelHue(_args.PropertyName);
		}

		/// <summary>
		/// Called after the user has changed any property in a color slider.
		/// Changes the text of the proper slider textblock and
		/// recalculates the respective other color code data.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		protected virtual void OnSliderPanelSaturation_PropertyChanged(object _sender, PropertyChangedEventArgs _args)
		{
			RefreshPropertyDependencies_SliderPanelSaturation(_args.PropertyName);
		}

		/// <summary>
		/// Called after the user has changed any property in a color slider.
		/// Changes the text of the proper slider textblock and
		/// recalculates the respective other color code data.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		protected virtual void OnSliderPanelValue_PropertyChanged(object _sender, PropertyChangedEventArgs _args)
		{
			RefreshPropertyDependencies_SliderPanelValue(_args.PropertyName);
		}


		/// <summary>
		/// Updates the red slider of the color picker, if the current color changed.
		/// </summary>
		/// <param name="_sPropertyName">
		/// Changed color slider panel property.
		/// </param>
		private void RefreshPropertyDependencies_SliderPanelRed(string _sPropertyName)
		{
			if (_sPropertyName == "Value")
			{
				RefreshRedColorDependendProperties();
			}
		}

		/// <summary>
		/// Updates the green slider of the color picker, if the current color changed.
		/// </summary>
		/// <param name="_sPropertyName">
		/// Changed color slider panel property.
		/// </param>
		private void RefreshPropertyDependencies_SliderPanelGreen(string _sPropertyName)
		{
			if (_sPropertyName == "Value")
			{
				RefreshGreenColorDependendProperties();
			}
		}

		/// <summary>
		/// Updates the blue slider of the color picker, if the current color changed.
		/// </summary>
		/// <param name="_sPropertyName">
		/// Changed color slider panel property.
		/// </param>
		private void RefreshPropertyDependencies_SliderPanelBlue(string _sPropertyName)
		{
			if (_sPropertyName == "Value")
			{
				RefreshBlueColorDependendProperties();
			}
		}

		/// <summary>
		/// Updates the hue slider of the color picker, if the current color changed.
		/// </summary>
		/// <param name="_sPropertyName">
		/// Changed color slider panel property.
		/// </param>
		private void RefreshPropertyDependencies_SliderPanelHue(string _sPropertyName)
		{
			if (_sPropertyName == "Value")
			{
				RefreshHueDependendProperties();
			}
		}


		/// <summary>
		/// Updates the saturation slider of the color picker, if the current color changed.
		/// </summary>
		/// <param name="_sPropertyName">
		/// Changed color slider panel property.
		/// </param>
		private void RefreshPropertyDependencies_SliderPanelSaturation(string _sPropertyName)
		{
			if (_sPropertyName == "Value")
			{
				RefreshSaturationDependendProperties();
			}
		}


		/// <summary>
		/// Updates the value slider of the color picker, if the current color changed.
		/// </summary>
		/// <param name="_sPropertyName">
		/// Changed color slider panel property.
		/// </param>
		private void RefreshPropertyDependencies_SliderPanelValue(string _sPropertyName)
		{
			if (_sPropertyName == "Value")
			{
				RefreshValueDependendProperties();
			}
		}

		/// <summary>
		/// Updates the blue slider of the color picker, if the current color changed.
		/// </summary>
		private void RefreshBlueColorDependendProperties()
		{
			var		bBlue	= Convert.ToByte(m_sliderPanelBlue.Value);

			m_sliderPanelBlue.Text = bBlue.ToString();
			SetCurrentColorBlue(bBlue);
		}

		/// <summary>
		/// Updates the green slider of the color picker, if the current color changed.
		/// </summary>
		private void RefreshGreenColorDependendProperties()
		{
			var		bGreen	= Convert.ToByte(m_sliderPanelGreen.Value);

			m_sliderPanelGreen.Text = bGreen.ToString();
			SetCurrentColorGreen(bGreen);
		}

		/// <summary>
		/// Updates the red slider of the color picker, if the current color changed.
		/// </summary>
		private void RefreshRedColorDependendProperties()
		{
			var		bRed	= Convert.ToByte(m_sliderPanelRed.Value);

			m_sliderPanelRed.Text = bRed.ToString();
			SetCurrentColorRed(bRed);
		}


		/// <summary>
		/// Updates the hue slider of the color picker, if the current color changed.
		/// </summary>
		private void RefreshHueDependendProperties()
		{
			double	dHue;


			dHue	= m_sliderPanelHue.Value;
			m_sliderPanelHue.Text	= string.Format("{0:0} °", dHue);


			SetCurrentHsvHue(dHue);
		}

		/// <summary>
		/// Updates the saturation slider of the color picker, if the current color changed.
		/// </summary>
		private void RefreshSaturationDependendProperties()
		{
			double	dSaturation;


			dSaturation				= m_sliderPanelSaturation.Value;
			m_sliderPanelSaturation.Text	= string.Format("{0:0} %", dSaturation);

			dSaturation				/= dPERCENT;



			SetCurrentHsvSaturation(dSaturation);
		}

		/// <summary>
		/// Updates the value slider of the color picker, if the current color changed.
		/// </summary>
		private void RefreshValueDependendProperties()
		{
			double	dValue;


			dValue				= m_sliderPanelValue.Value;
			m_sliderPanelValue.Text	= string.Format("{0:0} %", dValue);

			dValue				/= dPERCENT;



			SetCurrentHsvValue(dValue);
		}


		/// <summary>
		/// Changes the blue value of the currently selected color in the color picker.
		/// </summary>
		/// <param name="_bBlue">
		/// Blue value of the current color.
		/// </param>
		private void SetCurrentColorBlue(byte _bBlue)
		{
			var		clCurrent	= this.CurrentColor;

			clCurrent.B		= _bBlue;
			this.CurrentColor	= clCurrent;
		}

		/// <summary>
		/// Changes the green value of the currently selected color in the color picker.
		/// </summary>
		/// <param name="_bGreen">
		/// Green value of the current color.
		/// </param>
		private void SetCurrentColorGreen(byte _bGreen)
		{
			var		clCurrent	= this.CurrentColor;

			clCurrent.G		= _bGreen;
			this.CurrentColor	= clCurrent;
		}

		/// <summary>
		/// Changes the red value of the currently selected color in the color picker.
		/// </summary>
		/// <param name="_bRed">
		/// Red value of the current color.
		/// </param>
		private void SetCurrentColorRed(byte _bRed)
		{
			var		clCurrent	= this.CurrentColor;

			clCurrent.R		= _bRed;
			this.CurrentColor	= clCurrent;
		}

		/// <summary>
		/// Changes the hue of the currently selected color in the color picker.
		/// </summary>
		/// <param name="_dHue">
		/// Hue of the current color.
		/// </param>
		private void SetCurrentHsvHue(double _dHue)
		{
			var	hsvCurrent	= this.CurrentHsv;

			var	hsv			= new HsvColor()
								{
									H	= _dHue,
									S	= hsvCurrent.S,
									V	= hsvCurrent.V
								};



			this.CurrentHsv	= hsv;
		}

		/// <summary>
		/// Changes the saturation of the currently selected color in the color picker.
		/// </summary>
		/// <param name="_dSaturation">
		/// Saturation of the current color.
		/// </param>
		private void SetCurrentHsvSaturation(double _dSaturation)
		{
			var	hsvCurrent	= this.CurrentHsv;

			var	hsv			= new HsvColor()
								{
									H	= hsvCurrent.H,
									S	= _dSaturation,
									V	= hsvCurrent.V
								};



			this.CurrentHsv	= hsv;
		}

		/// <summary>
		/// Changes the value of the currently selected color in the color picker.
		/// </summary>
		/// <param name="_dValue">
		/// Value of the current color.
		/// </param>
		private void SetCurrentHsvValue(double _dValue)
		{
			var	hsvCurrent	= this.CurrentHsv;

			var	hsv			= new HsvColor()
								{
									H	= hsvCurrent.H,
									S	= hsvCurrent.S,
									V	= _dValue
								};



			this.CurrentHsv	= hsv;
		}


		/// <summary>
		/// Sets the initial color of the color picker.
		/// </summary>
		/// <param name="_cl">
		/// Color.
		/// </param>
		public void SetInitialColor(Color _cl)
		{
			m_clCurrent = _cl;
			RaisePropertyChanged(sPROPERTY_NAME_CURRENT_COLOR);


			m_brCurrent = new SolidColorBrush(_cl);
			RaisePropertyChanged(sPROPERTY_NAME_CURRENT_COLOR_BRUSH);


			m_sCurrentColorCode = GetColorCode(_cl);
			RaisePropertyChanged(sPROPERTY_NAME_CURRENT_COLOR_CODE);


			m_hsvCurrent = ColorUtil.ColorToHsv(_cl);
			RaisePropertyChanged(sPROPERTY_NAME_CURRENT_HSV);
		}

		/// <summary>
		/// Updates the blue color slider, if the current color changes.
		/// </summary>
		/// <param name="_bBlue">
		/// Blue part of the current color.
		/// </param>
		public void UpdateColorSliderBlue(byte _bBlue)
		{
			m_sliderPanelBlue.Value	= _bBlue;
		}

		/// <summary>
		/// Updates the green color slider, if the current color changes.
		/// </summary>
		/// <param name="_bGreen">
		/// Green part of the current color.
		/// </param>
		public void UpdateColorSliderGreen(byte _bGreen)
		{
			m_sliderPanelGreen.Value	= _bGreen;
		}

		/// <summary>
		/// Updates the red color slider, if the current color changes.
		/// </summary>
		/// <param name="_bRed">
		/// Red part of the current color.
		/// </param>
		public void UpdateColorSliderRed(byte _bRed)
		{
			m_sliderPanelRed.Value	= _bRed;
		}

		/// <summary>
		/// Updates the hue slider, if the current hsv color changes.
		/// </summary>
		/// <param name="_dHue">
		/// Hue part of the current color.
		/// </param>
		public void UpdateHsvSliderHue(double _dHue)
		{
			m_sliderPanelHue.Value	= _dHue;
		}

		/// <summary>
		/// Updates the saturation slider, if the current hsv color changes.
		/// </summary>
		/// <param name="_dSaturation">
		/// Saturation part of the current color.
		/// </param>
		public void UpdateHsvSliderSaturation(double _dSaturation)
		{
			m_sliderPanelSaturation.Value	= _dSaturation * dPERCENT;
		}

		/// <summary>
		/// Updates the value slider, if the current hsv color changes.
		/// </summary>
		/// <param name="_dValue">
		/// Value part of the current color.
		/// </param>
		public void UpdateHsvSliderValue(double _dValue)
		{
			m_sliderPanelValue.Value	= _dValue * dPERCENT;
		}


		/// <summary>
		/// Updates the shading base color of the Hue slider.
		/// </summary>
		/// <param name="_cl">
		/// New shading base color.
		/// </param>
		private void UpdateShadingBaseColor(Color _cl)
		{
			var	clNew	= ColorUtil.HsvToColor(ColorUtil.GetHueFromColor(_cl), 1.0, 1.0);

			ShadingBaseColorBrush	= new SolidColorBrush(clNew);
		}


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

		#endregion Methods ( Events )
	}
}
