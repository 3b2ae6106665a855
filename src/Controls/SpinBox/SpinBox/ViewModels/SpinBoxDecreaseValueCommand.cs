/*
 * Binds the view model's decrease step to a command: CanExecute asks CanDecrease, Execute calls
 * Decrease, and the command parameter is ignored by both.
 */
using Mvvm.Framework;

namespace Dratalix.CS.Controls.SpinBox.ViewModels
{
    public class SpinBoxDecreaseValueCommand : CommandBase
    {
        private ISpinBoxViewModel m_viewModel;

        public SpinBoxDecreaseValueCommand(ISpinBoxViewModel _viewModel)
        {
            m_viewModel = _viewModel;
        }

        public override bool CanExecute(object _parameter)
        {
            return m_viewModel.CanDecrease();
        }

        public override void Execute(object _parameter)
        {
            m_viewModel.Decrease();
        }
    }
}
