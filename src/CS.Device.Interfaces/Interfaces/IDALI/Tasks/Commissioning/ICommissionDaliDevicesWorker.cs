/*
 * Contract for a background worker that commissions DALI devices asynchronously, with the run,
 * cancel and progress members of IBackgroundWorker plus debug message events.
 */
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    public interface ICommissionDaliDevicesWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Each call receives every collaborator it needs; the two flags select compatibility mode
        /// and partial commissioning.
        /// </summary>
        void DoCommissionDaliDevicesAsync(IDevice _device,
                                          IDatabaseManager _databaseManager,
                                          EnumDaliSystem _eDaliSystem,
                                          bool _fCompatibilityMode,
                                          bool _fPartialCommissioning,
                                          IDeviceCommunication _deviceCommunication,
                                          IDaliAssignmentManager _daliAssignmentManager);

    }
}
