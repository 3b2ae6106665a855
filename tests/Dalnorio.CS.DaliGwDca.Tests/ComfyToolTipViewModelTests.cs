/*
 * Checks the view model of the connection-state tool tip, whose reason flags exclude one another.
 * Setting one reason clears the previous one and switches HeadLine and HeadLineSubInfo to that
 * reason's resource strings. A new instance starts with the connection-error reason.
 */
using Dratalix.CS.DaliGwDca.Controls.StateControls;
using Dratalix.CS.DaliGwDca.Properties;
using Xunit;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The tool tip of the connection state: one reason at a time, with its headline from the string resources.
    public class ComfyToolTipViewModelTests
    {
        [Fact]
        public void EachReasonReplacesThePreviousOneAndItsHeadline()
        {
            ComfyToolTipViewModel viewModel = new ComfyToolTipViewModel();

            // A new view model already has the connection-error reason, so HeadLine is never empty
            // before any reason is set.
            Assert.True(viewModel.IsConnectionError);
            Assert.False(string.IsNullOrEmpty(viewModel.HeadLine));
            Assert.Equal(Resources.sHeadlineNoConnectionToGateway, viewModel.HeadLine);

            viewModel.IsInvalidHardwareType = true;

            Assert.False(viewModel.IsConnectionError);
            Assert.Equal(Resources.sHeadlineInvalidHardwareType, viewModel.HeadLine);
            Assert.Equal(Resources.sHeadlineInvalidHardwareTypeSubInfo, viewModel.HeadLineSubInfo);

            // Setting this reason clears the hardware-type reason set just before.
            viewModel.IsInvalidProjectDeviceId = true;

            Assert.False(viewModel.IsInvalidHardwareType);
            Assert.Equal(Resources.sHeadlineInvalidProjectDeviceId, viewModel.HeadLine);

            // Going back to the connection error restores its sub-info line as well as its
            // headline.
            viewModel.IsConnectionError = true;

            Assert.False(viewModel.IsInvalidProjectDeviceId);
            Assert.Equal(Resources.sHeadlineNoConnectionToGatewaySubInfo, viewModel.HeadLineSubInfo);
        }
    }
}
