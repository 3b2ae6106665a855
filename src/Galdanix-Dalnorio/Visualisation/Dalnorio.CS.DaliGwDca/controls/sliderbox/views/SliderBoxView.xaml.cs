/*
 * Code-behind for the slider box control: it filters keystrokes in the value text box and marks
 * the view model when the text does not parse as a number. The view model is read from the
 * DataContext of the element named grid. PreviewKeyDown blocks every key that is not a digit, one
 * of the listed navigation or modifier keys, or Ctrl+C/X/V, and Escape asks the view model to
 * restore its stored value. TextChanged only ever clears CanBeApplyed; a successful parse leaves
 * the flag as it was.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dratalix.CS.Controls.SliderBox.ViewModels;


namespace Dratalix.CS.Controls.SliderBox.Views
{
    public partial class SliderBoxView : UserControl
    {
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";


        public SliderBoxView()
        {
            InitializeComponent();
        }


        private object GetDataContext()
        {
            return grid.DataContext;
        }

        /// <summary>
        /// Throws when the grid has no DataContext or when it holds a different type.
        /// </summary>
        protected SliderBoxViewModel GetViewModel()
        {
            SliderBoxViewModel oViewModel = GetDataContext() as SliderBoxViewModel;

            if (oViewModel == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }

            return oViewModel;
        }


        private bool IsCutCopyPasteKey(Key _key)
        {
            bool fIsCutCopyPasteKey = false;

            // Modifiers is compared with ==, so only Ctrl alone counts; Ctrl+Shift+C is rejected.
            if ((Keyboard.Modifiers == ModifierKeys.Control) && (_key == Key.C))
            {
                fIsCutCopyPasteKey = true;
            }
            else if ((Keyboard.Modifiers == ModifierKeys.Control) && (_key == Key.X))
            {
                fIsCutCopyPasteKey = true;
            }
            else if ((Keyboard.Modifiers == ModifierKeys.Control) && (_key == Key.V))
            {
                fIsCutCopyPasteKey = true;
            }

            return fIsCutCopyPasteKey;
        }

        private bool IsDigit(Key _key)
        {
            bool fIsDigit = false;

            // Covers both the top-row digits and the numeric keypad. No decimal separator or minus
            // key passes, so typed input is limited to digits; pasted text is not filtered here.
            if (((_key >= Key.D0) && (_key <= Key.D9)) || ((_key >= Key.NumPad0) && (_key <= Key.NumPad9)))
            {
                fIsDigit = true;
            }

            return fIsDigit;
        }

        private bool IsSystemKey(Key _key)
        {
            bool fIsSystemKey = false;

            // Key.System is what WPF reports for keys pressed while Alt is held, so Alt shortcuts
            // are let through.
            if ((_key == Key.Escape) || (_key == Key.Tab) || (_key == Key.CapsLock) || (_key == Key.LeftShift) || (_key == Key.LeftCtrl) || (_key == Key.LWin) || (_key == Key.LeftAlt)
                || (_key == Key.RightAlt) || (_key == Key.RightCtrl) || (_key == Key.RightShift) || (_key == Key.Left) || (_key == Key.Up) || (_key == Key.Down) || (_key == Key.Right)
                || (_key == Key.Return) || (_key == Key.Back) || (_key == Key.Delete) || (_key == Key.System))
            {
                fIsSystemKey = true;
            }

            return fIsSystemKey;
        }

        private bool IsTextBoxEmpty()
        {
            return tbxValueText.Text.Length == 0;
        }

        private bool IsValidKey(Key _key)
        {
            bool fIsValid = false;

            // The first matching group decides; a key in none of the three groups is invalid.
            if (IsSystemKey(_key))
            {
                fIsValid = true;
            }
            else if (IsCutCopyPasteKey(_key))
            {
                fIsValid = true;
            }
            else if (IsDigit(_key))
            {
                fIsValid = true;
            }

            return fIsValid;
        }


        private void OnTbValueText_PreviewKeyDown(object sender, KeyEventArgs args)
        {
            if (!IsValidKey(args.Key))
            {
                // Marking the preview event handled stops the key before the TextBox inserts it.
                args.Handled = true;
                return;
            }

            // Escape reaches this point because it is in the system-key list.
            if (args.Key == Key.Escape)
            {
                GetViewModel().RestoreLastValidValue();
            }
        }

        private void OnTbValueText_TextChanged(object sender, TextChangedEventArgs e)
        {
            var oTextBox = sender as TextBox;

            if (oTextBox.Text == null)
            {
                return;
            }

            try
            {
                // The parse uses the current culture and only its success matters; empty text
                // throws FormatException, so clearing the box also clears the flag.
                Convert.ToDouble(oTextBox.Text);
            }
            catch
            {
                // Any parse failure lands here; the flag is set true again only by a Value write
                // that passes validation or by RestoreLastValidValue.
                GetViewModel().CanBeApplyed = false;
            }
        }
    }
}
