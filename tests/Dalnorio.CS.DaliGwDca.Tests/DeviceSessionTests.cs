/*
 * Checks that a device session created through the ETS root for a project device reaches that
 * device's simulated gateway. After Connect, reading the hardware-type property returns the
 * product's hardware type. The session is disconnected before it is disposed.
 */
using System.Linq;
using Dratalix.CS.DaliGwDca;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.Simulation;
using Xunit;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! A device session the DCA opens through ETS (IRoot.CreateDeviceManagement) with the gateway of a project device.
    public class DeviceSessionTests
    {
        [Fact]
        public void HardwareTypeIsReadFromTheGatewayOfTheProjectDevice()
        {
            // Uses the shared project with exactly one gateway device, so Single() holds.
            IProject project = new ProjectAdapter(EtsProjectParameterTests.CreateProjectWithGateway());
            IDevice device = project.DefaultInstallation.AllDevices.Single();

            using (IDeviceManagement devMgmnt = project.Root.CreateDeviceManagement(device, false))
            {
                devMgmnt.Connect();
                Assert.Equal(DaliGatewayProduct.HardwareType, CSPropertyAccessDevice.ReadPropertyHardwareType(devMgmnt));
                devMgmnt.Disconnect();
            }
        }
    }
}
