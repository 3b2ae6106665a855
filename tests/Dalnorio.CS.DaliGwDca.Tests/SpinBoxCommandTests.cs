using System.Collections.Generic;
using System.Windows.Input;
using Dratalix.CS.Controls.SpinBox.ViewModels;
using Xunit;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The spin box (colour temperature in the DALI test tab): its +/- commands step by the step width and are enabled only while the step stays in range.
    public class SpinBoxCommandTests
    {
        [Fact]
        public void IncreaseStepsUpToMaximumThenIsDisabled()
        {
            SpinBoxViewModel viewModel = new SpinBoxViewModel();
            viewModel.InitMinValue(2700);
            viewModel.InitMaxValue(6500);
            viewModel.InitStepWidth(100);
            // 6350 is off the 100 grid. One increase lands on 6400, not 6450, so the step snaps to
            // the next multiple.
            viewModel.InitValue(6350);
            List<string> liChanged = new List<string>();
            // The handler is attached after the Init calls, so only changes made by the commands
            // are recorded.
            viewModel.PropertyChanged += (sender, e) => liChanged.Add(e.PropertyName);
            ICommand cmdIncrease = viewModel.CommandIncreaseValue;
            ICommand cmdDecrease = viewModel.CommandDecreaseValue;

            Assert.True(cmdIncrease.CanExecute(null));
            cmdIncrease.Execute(null);

            Assert.Equal(6400, viewModel.Value);
            Assert.Contains("Value", liChanged);

            cmdIncrease.Execute(null);
            Assert.Equal(6500, viewModel.Value);
            Assert.False(cmdIncrease.CanExecute(null));
            Assert.True(cmdDecrease.CanExecute(null));

            // Executing the disabled command must still leave the value at the maximum, with no
            // overshoot.
            cmdIncrease.Execute(null);
            Assert.Equal(6500, viewModel.Value);
        }
    }
}
