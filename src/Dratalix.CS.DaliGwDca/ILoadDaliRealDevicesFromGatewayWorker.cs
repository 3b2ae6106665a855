/*
 * Loads real DALI devices from the gateway for one DALI system. It takes the project device, the
 * database, the communication and two DALI managers as separate arguments. It also takes three
 * Boolean options: compatibility mode, partial commissioning and brightness adaption. Unlike the
 * ETS project loaders, it has no Async suffix and no args object.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface ILoadDaliRealDevicesFromGatewayWorker : IBackgroundWorker, IDisposable, ICanFireDebugMsgEvent
    {
        void DoLoadDaliRealDevicesFromGateway(
            Dratalix.Knx.Ets.Sdk.Project.IDevice _device,
            IDatabaseManager _databaseManager,
            IDeviceCommunication _deviceCommunication,
            EnumDaliSystem _eDaliSystem,
            IDaliAssignmentManager _daliAssignmentManager,
            IDaliRealDeviceManager _daliRealDeviceManager,
            Boolean _fCompatibilityMode,
            Boolean _fPartialCommissioning,
            Boolean _fAdaptionBrightness);
    }
}
