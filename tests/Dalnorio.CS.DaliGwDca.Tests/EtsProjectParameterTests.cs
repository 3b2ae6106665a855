/*
 * Builds the shared project, an ETS project with one gateway device on a line of area 1. It checks
 * that the gateway's parameters, found by their ParameterRef tag, are written through one
 * ProjectAdapter and read back through another. Writing a value also raises PropertyChanged on the
 * device with LastModified. Other test classes build their setup with CreateProjectWithGateway and
 * rely on it holding exactly one device.
 */
using System.Collections.Generic;
using System.Linq;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Product;
using Dratalix.Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Simulation;
using Xunit;
using EtsProject = Knx.Ets.Sdk.Project.Project;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The gateway device's ETS parameters as the DCA reaches them: through its wrapper over the ETS project.
    public class EtsProjectParameterTests
    {
        /// <summary>
        /// Called by other test classes as well; they all expect exactly one device in the default
        /// installation.
        /// </summary>
        internal static EtsProject CreateProjectWithGateway()
        {
            EtsProject project = new EtsProject("DALI project");
            // Adds the product as device number 10; the read-back below finds it under the address
            // 0x100A.
            project.DefaultInstallation.Areas.Add("Area 1", 1).Lines.Add("Line 1", MediumType.TP).First().AddDevice(DaliGatewayProduct.Create(), 10);
            return project;
        }

        private static IParameterInstanceRef FindByParameterId(IDevice _device, string _sTag)
        {
            // Returns the first active parameter instance whose ParameterRef has the tag and skips
            // instances without a ParameterRef; First throws when none matches.
            return _device.ActiveParameterInstanceRefs.First(pir => pir.ParameterRef != null && pir.ParameterRef.Tag == _sTag);
        }

        [Fact]
        public void ParameterWrittenByIdIsReadBackThroughANewAdapter()
        {
            EtsProject project = CreateProjectWithGateway();
            IDevice device = new ProjectAdapter(project).DefaultInstallation.AllDevices.Single();

            // DALI system 2's addressing (90074 + 30000) and the name of its group 3 (100102 + 30000 + 200).
            IParameterInstanceRef addressing = FindByParameterId(device, "120074");
            IParameterTypeRestriction type = Assert.IsAssignableFrom<IParameterTypeRestriction>(addressing.ParameterRef.Parameter.ParameterType);
            Assert.Equal(BaseTypes.Value, type.BaseType);
            // A new device holds 0 for this parameter.
            Assert.Equal(0u, addressing.Value);
            //! ETS tells the device's subscribers (the DCA's DatabaseManager) that a parameter was written.
            List<string> liChanged = new List<string>();
            device.PropertyChanged += (_sender, _e) => liChanged.Add(_e.PropertyName);
            addressing.Value = 4u;
            // The write is announced as a LastModified change on the device.
            Assert.Contains(nameof(IDevice.LastModified), liChanged);
            FindByParameterId(device, "130302").Value = "Corridor";

            // A new adapter over the same project, so the values can only come from the ETS
            // project itself.
            IDevice readBack = new ProjectAdapter(project).DefaultInstallation.Areas[(ushort)1].Lines.First().Devices[(ushort)0x100A];
            Assert.Equal(4u, FindByParameterId(readBack, "120074").Value);
            // Once a value other than the default is written, the instance is no longer marked as
            // default.
            Assert.False(FindByParameterId(readBack, "120074").IsDefault);
            Assert.Equal("Corridor", FindByParameterId(readBack, "130302").Value);
            // Tag 130202 is group 2 of system 2 under the same offsets (100102 + 30000 + 100). It
            // was not written and reads back as the empty string.
            Assert.Equal("", FindByParameterId(readBack, "130202").Value);
        }
    }
}
