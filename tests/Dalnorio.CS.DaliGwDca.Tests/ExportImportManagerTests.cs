/*
 * Checks that parameters exported to an XML file are written back by the import. Three parameters
 * are set, exported, then overwritten with other values, and the import must restore the exported
 * ones. The import reports its end through ImportDataCompleteEvent with a
 * RunWorkerCompletedEventArgs, so Import waits on that event before the values are compared.
 * Success is read from the ImportDataWorkerResult, and the temporary file is deleted at the end.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Dratalix.CS.DaliGwDca;
using Dratalix.Knx.Ets.Sdk.Project;
using Xunit;
using EtsProject = Knx.Ets.Sdk.Project.Project;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! Export (job 20) and import (job 21) of the gateway's ETS parameters through the ExportImportManager and its ImportDataWorker.
    public class ExportImportManagerTests
    {
        /// <summary>
        /// Searches module-instance parameters first, then the device's own ones, and returns the
        /// first with the tag; First throws when no instance has it.
        /// </summary>
        private static IParameterInstanceRef FindByTag(IDevice _device, string _sTag)
        {
            return _device.ModuleInstances.SelectMany(mi => mi.ParameterInstanceRefs).Concat(_device.ParameterInstanceRefs)
                          .First(pir => pir.ParameterRef != null && pir.ParameterRef.Tag == _sTag);
        }

        /// <summary>
        /// Subscribes to ImportDataCompleteEvent before starting the import so that an early
        /// completion is not missed. It then blocks for at most 30 s, so a lost event fails the
        /// assertion instead of hanging the run.
        /// </summary>
        private static RunWorkerCompletedEventArgs Import(ExportImportManager _manager, string _sFile)
        {
            RunWorkerCompletedEventArgs completed = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // Stores the completion arguments before signalling, so they are set once Wait
                // returns.
                _manager.ImportDataCompleteEvent += (s, e) => { completed = e; done.Set(); };
                _manager.ImportFromXml(_sFile);
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            return completed;
        }

        [Fact]
        public void ExportedParametersAreWrittenBackByTheImport()
        {
            EtsProject project = EtsProjectParameterTests.CreateProjectWithGateway();
            IProject projectAdapter = new ProjectAdapter(project);
            IDevice device = projectAdapter.DefaultInstallation.AllDevices.Single();
            ExportImportManager manager = new ExportImportManager(new CSLoggerEts("DCA"), projectAdapter, device);
            manager.Init();
            FindByTag(device, "120074").Value = 4u;
            FindByTag(device, "130302").Value = "Corridor";
            FindByTag(device, "90401").Value = (byte)12;
            string sFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ExportImportConstants.sEXTENSION_PARAMETER_EXPORT);

            manager.ExportToXml(sFile);
            // Overwrites all three values, so the assertions pass only if the import wrote the
            // exported values back.
            FindByTag(device, "120074").Value = 0u;
            FindByTag(device, "130302").Value = "";
            FindByTag(device, "90401").Value = (byte)0xFF;
            RunWorkerCompletedEventArgs completed = Import(manager, sFile);

            // A null Error means the worker itself did not throw; whether the import succeeded is
            // read from its result.
            Assert.Null(completed.Error);
            Assert.True(((ImportDataWorkerResult)completed.Result).Success);
            // Convert.ToUInt32 accepts whatever integer type the import stored for this parameter.
            Assert.Equal(4u, Convert.ToUInt32(FindByTag(device, "120074").Value));
            Assert.Equal("Corridor", FindByTag(device, "130302").Value);
            // Written as a byte, read back after the import as a long, so it is compared as 12L.
            Assert.Equal(12L, FindByTag(device, "90401").Value);
            File.Delete(sFile);
        }
    }
}
