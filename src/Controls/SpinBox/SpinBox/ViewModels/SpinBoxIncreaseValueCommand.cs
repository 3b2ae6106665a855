/*
 * Binds the view model's increase step to a command: CanExecute asks CanIncrease, Execute calls
 * Increase, and the command parameter is ignored by both.
 */
using Mvvm.Framework;

namespace Dratalix.CS.Controls.SpinBox.ViewModels
{
    public class SpinBoxIncreaseValueCommand : CommandBase
    {
        private ISpinBoxViewModel m_viewModel;

        public SpinBoxIncreaseValueCommand(ISpinBoxViewModel _viewModel)
        {
            m_viewModel = _viewModel;
        }

        public override bool CanExecute(object _parameter)
        {
            return m_viewModel.CanIncrease();
        }

        public override void Execute(object _parameter)
        {
            m_viewModel.Increase();
        }
    }
}
