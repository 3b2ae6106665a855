using System.Linq;
using Dratalix.CS.DaliGwDca;
using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;
using Dratalix.Knx.Ets.Sdk.Project;
using InitializationContext = Knx.Ets.Sdk.AddIns.AddInViews.InitializationContext;
using Xunit;
using EtsProject = Knx.Ets.Sdk.Project.Project;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The start as ETS drives it, as far as it loads under Mono (DaliGwDca itself holds WPF fields):
    //! Initialize's steps over a stand-in context, then the device communication as CreateDcaUi makes it.
    public class StartTests
    {
        [Fact]
        public void InitializedDcaReachesTheGatewayOfTheSelectedDevice()
        {
            EtsProject etsProject = EtsProjectParameterTests.CreateProjectWithGateway();
            ILogger log = new CSLoggerEts("DCA");
            // The SDK version check comes first, as in Initialize.
            Assert.True(CSVersion.CheckEtsSdkVersion(out _, out _));
            IInitializationContext context = new InitializationContextAdapter(new InitializationContext(etsProject));
            IProject project = context.Project;
            CSEtsInfo etsInfo = new CSEtsInfo(log, context, "M008E-A01CF");
            // The project built above holds exactly one device, so Single stands for the selected
            // device.
            IDevice device = project.DefaultInstallation.AllDevices.Single();

            DeviceCommunication communication = new DeviceCommunication(log, etsInfo, project, device, false);
            Assert.True(communication.CheckDeviceReachability());

            // The gateway is removed on the underlying ETS project. The same communication object
            // must then report the device as unreachable, so reachability is checked again on each
            // call.
            etsProject.DefaultInstallation.AllDevices.Single().Gateway = null;
            Assert.False(communication.CheckDeviceReachability());
        }
    }
}
