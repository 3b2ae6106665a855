using System;
using System.Windows.Controls;
using System.Windows.Input;
using Dratalix.CS.Controls.ColorPicker.Extensions;

using Dratalix.CS.Controls.ColorPicker.ViewModels;
using Dratalix.CS.Controls.ColorPicker.Utilities;


namespace Dratalix.CS.Controls.ColorPicker.Views
{
	/// <summary>
	/// Interaction logic for ColorPickerView.xaml
	/// </summary>
	public partial class ColorPickerView : UserControl
	{
		public ColorPickerView()
		{
			InitializeComponent();
		}


		#region Constants

		public const string	sEXCEPTION_MESSAGE_NO_DATA_CONTEXT	= "No data context";

		#endregion Constants


		#region Methods ( Security Checks )

		protected ColorPickerViewModel GetViewModel()
		{
			ColorPickerViewModel	vmColorPicker	= grid.DataContext as ColorPickerViewModel;

			if (vmColorPicker == null)
			{
				throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
			}


			return vmColorPicker;
		}

		#endregion Methods ( Security Checks )


		#region Methods ( General Stuff)

		private bool IsValidKey(Key _key)
		{
			#region Declarations

			bool	bIsValidKey	= false;

			#endregion Declarations


			if (IsTextBoxEmpty() || IsTextBoxFirstCharSelected())
			{
				if (IsHashDigit(_key))
				{
					bIsValidKey	= true;

					return bIsValidKey;
				}
			}


			if (IsSystemKey(_key))
			{
				bIsValidKey	= true;
			}
			else if (IsCutCopyPasteKey(_key))
			{
				bIsValidKey	= true;
			}
			else if (IsHexDigit(_key))
			{
				bIsValidKey	= true;

				if (IsTextBoxEmpty() || IsTextBoxFirstCharSelected())
				{
					tbColorText.Text	= "#";
					tbColorText.CaretIndex	= 1;
				}
			}


			return bIsValidKey;
		}

		private bool IsTextBoxEmpty()
		{
			return tbColorText.Text.Length == 0;
		}

		private bool IsTextBoxFirstCharSelected()
		{
			return tbColorText.SelectionStart == 0 && tbColorText.SelectionLength > 0;
		}

		private bool IsHashDigit(Key _key)
		{
			#region Declarations

			bool	bIsHashKey	= false;

			#endregion Declarations


			if (_key == Key.Oem2)
			{
				bIsHashKey	= true;
			}

			return bIsHashKey;
		}

		private bool IsHexDigit(Key _key)
		{
			#region Declarations

			bool	bIsHexKey	= false;

			#endregion Declarations


			if (IsDigit(_key) || IsHexChar(_key))
			{
				bIsHexKey	= true;
			}

			return bIsHexKey;
		}

		/// <summary>
		/// Returns, if the specified key is a digit ( from 0 - 9 )
		/// </summary>
		/// <param name="_key">
		/// Key to check. 
		/// </param>
		/// <returns>
		/// True if the specified key is a digit.
		/// </returns>
		private bool IsDigit(Key _key)
		{
			#region Declarations

			bool	bIsDigit	= false;

			#endregion Declarations


	        if ((_key >= Key.D0 && _key <= Key.D9) 
		    || (_key >= Key.NumPad0 && _key <= Key.NumPad9))
            {
                bIsDigit	=  true;
            }


	        return bIsDigit;
		}

		/// <summary>
		/// Returns, if the specified key is a hex-char ( from 'a' - 'f' ).
		/// </summary>
		/// <param name="_key">
		/// Key to check. 
		/// </param>
		/// <returns>
		/// True if the specified key is a hex-char.
		/// </returns>
		private bool IsHexChar(Key _key)
		{
			#region Declarations

			bool	bIsHexChar	= false;

			#endregion Declarations



			if (_key >= Key.A && _key <= Key.F)
            {
                bIsHexChar	= true;
            }

			return bIsHexChar;
		}

		/// <summary>
		/// Returns, if the specified key is not a "unusual" key ( like a letter on other keyboard
		/// languages ).
		/// </summary>
		/// <param name="_key">
		/// Key to check. 
		/// </param>
		/// <returns>
		/// True if the specified key is a system key.
		/// </returns>
		private bool IsSystemKey(Key _key)
		{
			#region Declarations

			bool	bIsSystemKey	= false;

			#endregion Declarations



			if (_key == Key.Escape ||
			    _key == Key.Tab ||
			    _key == Key.CapsLock ||
			    _key == Key.LeftShift ||
			    _key == Key.LeftCtrl ||
			    _key == Key.LWin ||
			    _key == Key.LeftAlt ||
			    _key == Key.RightAlt ||
			    _key == Key.RightCtrl ||
			    _key == Key.RightShift ||
			    _key == Key.Left ||
			    _key == Key.Up ||
			    _key == Key.Down ||
			    _key == Key.Right ||
			    _key == Key.Enter ||
			    _key == Key.Back ||
			    _key == Key.Delete ||
			    _key == Key.System)
			{
				bIsSystemKey	= true;
			}


			return bIsSystemKey;
		}

		/// <summary>
		/// Returns, if the specified key is a "CTRL + C" ( Copy ) or a "CTRL + X" ( Cut ) or "CTRL + V"
		/// ( Paste ).
		/// </summary>
		/// <param name="_key">
		/// Key to check. 
		/// </param>
		/// <returns>
		/// True if the specified key is a Cut, Copy or Paste key.
		/// </returns>
		private bool IsCutCopyPasteKey(Key _key)
		{
			#region Declarations

			bool	bIsCutCopyPasteKey	= false;

			#endregion Declarations



			if (Keyboard.Modifiers == ModifierKeys.Control && _key == Key.C)
			{
				bIsCutCopyPasteKey	= true;
			}
			else if (Keyboard.Modifiers == ModifierKeys.Control && _key == Key.X)
			{
				bIsCutCopyPasteKey	= true;
			}
			else if (Keyboard.Modifiers == ModifierKeys.Control && _key == Key.V)
			{
				bIsCutCopyPasteKey	= true;
			}

			return bIsCutCopyPasteKey;
		}

		/// <summary>
		/// Called when wieh the current color in the color picker popup changes.
		/// It sets the current color in the textbox of the color picker ( view model ).
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		private void OnColorPickerPopupView_CurrentColorChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
		{
			// get data
			var	clCurrentColor	= e.NewValue;


			// update data in right property
			if (GetViewModel().CurrentColor != clCurrentColor)
			{
				GetViewModel().CurrentColor	= clCurrentColor;
			}
		}

		/// <summary>
		/// Called, when the textbox got the keyboard focus.
		/// Makes the textboxx editable.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		private void OnTbColorText_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			GetViewModel().IsEditModeActive	= true;
		}

		/// <summary>
		/// Is called when the textbox looses the focus.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		private void OnTbColorText_LostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			// get data
			TextBox	tbText	= sender as TextBox;

			if (tbText.Text == null)
			{
				return;
			}

			var	sHtmlHexSixCode		= ColorUtil.CreateHtmlColorCodeFromFragment(tbText.Text);


			// update text
			tbText.Text			= sHtmlHexSixCode.ToUpper();
			GetViewModel().CanBeApplyed	= true;
		}

		/// <summary>
		/// Called, when the textbox lost the keyboard focus.
		/// Makes the textboxx not editable any more.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		private void OnTbColorText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			GetViewModel().IsEditModeActive	= false;
		}

		/// <summary>
		/// Called, when a keyboard key gets pressed while the textbox has focus.
		/// Prevents any not translateable key entries into the textbox.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		private void OnTbColorText_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs args)
		{
			#region Prevent Invalid Key

			if (!IsValidKey(args.Key))
			{
				args.Handled	= true;

				return;
			}

			#endregion Prevent Invalid Key



			#region Restore Old Color Value

			if (args.Key == Key.Escape)
			{
				RestoreCurrentColor();
			}

			#endregion Restore Old Color Value
		}

		/// <summary>
		/// Is called when a change to the text has been committed.
		/// It sets the current color according the new text.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		private void OnTbColorText_TextChanged(object sender, System.Windows.RoutedEventArgs e)
		{
			// get data
			TextBox	tbText	= sender as TextBox;

			if (tbText.Text == null)
			{
				return;
			}

			GetViewModel().CanBeApplyed	= true;


			// try setting new color
			try
			{
				string	sCode	= tbText.Text;

				if (!ColorUtil.IsHtmlHexString(sCode))
				{
					throw new Exception();
				}

				var		clNewColor	= ColorUtil.GetColorFromHtmlColorCode(
										ColorUtil.CreateHtmlColorCodeFromFragment(sCode)
									);

				GetViewModel().CurrentColor	= clNewColor;
			}
			catch
			{
				// Ignored
				GetViewModel().CanBeApplyed	= false;
			}
		}

		/// <summary>
		/// Initializes the color picker popup, how it should show the initial color.
		/// </summary>
		/// <param name="_sender">
		/// "Send-By" object
		/// </param>
		/// <param name="_args">
		/// Event arguments.
		/// </param>
		private void Popup_Opened(object sender, EventArgs e)
		{
			colorPickerPopupView.InitColor(GetViewModel().Model.Color);
		}

		/// <summary>
		/// Restores the current ( selected ) color in the textbox.
		/// </summary>
		private void RestoreCurrentColor()
		{
			var	sHtmlColorCode	= tbColorText.Text;

			tbColorText.Text = ColorUtil.CreateHtmlColorCodeFromFragment(sHtmlColorCode);
		}

		#endregion Methods ( General Stuff)
	}
}
