/*
 * Filters keyboard input into the spin box's text box so that only digits, editing and navigation
 * keys and Ctrl+C/X/V get through; other keys are swallowed. Up and Down step the value through
 * the view model when its bounds allow, and Escape restores the last valid value. Text that cannot
 * be converted to an int clears the view model's CanBeApplyed flag. The view model is fetched from
 * the grid's data context on every use rather than stored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Dratalix.CS.Controls.SpinBox.ViewModels;

namespace Dratalix.CS.Controls.SpinBox.Views
{
    public partial class SpinBoxView : UserControl
    {
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";

        public SpinBoxView()
        {
            InitializeComponent();
        }

        private object GetDataContext()
        {
            return grid.DataContext;
        }
        protected SpinBoxViewModel GetViewModel()
        {
            var viewModel = GetDataContext() as SpinBoxViewModel;
            if (viewModel == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }
            return viewModel;
        }

        /// <summary>
        /// Control must be the only modifier held, so Ctrl+Shift+V fails the equality check and is
        /// rejected.
        /// </summary>
        private bool IsCutCopyPasteKey(Key _key)
        {
            bool bResult = false;

            if (Keyboard.Modifiers == ModifierKeys.Control && _key == Key.C)
            {
                bResult = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && _key == Key.X)
            {
                bResult = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && _key == Key.V)
            {
                bResult = true;
            }

            return bResult;
        }
        /// <summary>
        /// Accepts top-row and keypad digits only, so no sign or separator can be typed directly.
        /// </summary>
        private bool IsDigit(Key _key)
        {
            bool bResult = false;

            if (
                _key >= Key.D0 && _key <= Key.D9 ||
                _key >= Key.NumPad0 && _key <= Key.NumPad9)
            {
                bResult = true;
            }

            return bResult;
        }
        /// <summary>
        /// These keys pass the filter so the box stays navigable and editable; Up, Down and Escape
        /// pass here and are then acted on in OnTbValueText_PreviewKeyDown, and Key.System is what
        /// WPF reports while Alt is held.
        /// </summary>
        private bool IsSystemKey(Key _key)
        {
            bool bResult = false;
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
                bResult = true;
            }
            return bResult;
        }

        private bool IsTextBoxEmpty()
        {
            return tbValueText.Text.Length == 0;
        }
        private bool IsValidKey(Key _key)
        {
            bool bResult = false;
            if (IsSystemKey(_key))
                bResult = true;
            else if (IsCutCopyPasteKey(_key))
                bResult = true;
            else if (IsDigit(_key))
                bResult = true;

            return bResult;
        }

        private void OnTbValueText_PreviewKeyDown(object sender, KeyEventArgs args)
        {


            // Prohibit input of keys != 0...9
            if (!IsValidKey(args.Key))
            {
                // Marking the preview event handled keeps the key from reaching the text box, so
                // no character is inserted.
                args.Handled = true;
                return;
            }


            // Up and Down are not marked handled, so the text box still receives them after the
            // step has been applied.
            if (args.Key == Key.Up)
            {
                if (GetViewModel().CanIncrease())
                {
                    GetViewModel().Increase();
                }
            }
            else if (args.Key == Key.Down)
            {
                if (GetViewModel().CanDecrease())
                {
                    GetViewModel().Decrease();
                }
            }
            else if (args.Key == Key.Escape)
            {
                GetViewModel().RestoreLastValidValue();
            }

        }
        /// <summary>
        /// Only tests whether the text parses; the number is discarded and nothing is written to
        /// the view model. Empty text makes Convert.ToInt32 throw FormatException, and "3000000000"
        /// throws OverflowException, so both clear CanBeApplyed.
        /// </summary>
        private void OnTbValueText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbTextBox = sender as TextBox;
            if (tbTextBox.Text == null)
            {
                return;
            }

            try
            {

                // transform the text into an int...
                // ReSharper disable once UnusedVariable
                int nValue = Convert.ToInt32(tbTextBox.Text);

            }
            catch (Exception)
            {
                GetViewModel().CanBeApplyed = false;
            }
        }
    }
}
