/*
 * Declares how the program talks to the DALI gateway on the bus: connection state, the device and
 * its gateway functions, reachability and property checks, and connecting. Commissioning devices
 * and groups and searching for devices take a BackgroundWorker and its DoWork arguments, so they
 * run as worker jobs. It also inherits several debug-message interfaces.
 */
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// communication with the dali gateway device on the bus
    /// </summary>
    public interface IDeviceCommunication
        : IDisposable, ICanFireConnectionStateChangedEvent, ICanFireDebugMsgEvent, ICanShowDebugMsgData, ICanShowDebugMsg, ICanShowDebugMsgUpdateFileUsage, ICanHandleDebugMsg
    {
        EnumConnectionState ConnectionState { get; }

        IDevice Device { get; }

        IGatewayFunctions GatewayFunctions { get; }

        bool CheckDeviceProperties(IDeviceManagement _devMgmnt);
        bool CheckDeviceProperties(IDeviceManagement _devMgmnt, bool _fVerifyHardwareType);
        bool CheckDeviceReachability();
        IDeviceManagement CreateDeviceManagement();
        bool DoCommissionDaliDevicesInGateway(BackgroundWorker _worker, DoWorkEventArgs _eventArgs);
        bool DoCommissionDaliGroupsInGateway(BackgroundWorker _worker, DoWorkEventArgs _eventArgs);
        /// <summary>
        /// The bool reports the outcome, while found devices and their counts come back through the
        /// ref parameters.
        /// </summary>
        bool DoSearchForDaliDevices(BackgroundWorker _worker, DoWorkEventArgs _eventArgs, ref List<IDaliRealDevice> _liDaliDevices, ref CSCountOfDaliDevices _countedDevices);
        bool IsValidDeviceManagement(IDeviceManagement _devMgmnt);
        /// <summary>
        /// The ref string lets a failure message come back alongside a false result.
        /// </summary>
        bool SetMaxUsableApduLengthToDevice(IDeviceManagement _devMgmnt, int _nMaxUsableApduLengthApp, ref string _sError);
        void TryConnect(IDeviceManagement _devMgmnt);
        void TryConnectAndCheckDevice(IDeviceManagement _devMgmnt);
        void UpdateObjectInfoOfDevice(ICSDeviceDaliGateway _csDevice, IDeviceManagement _devMgmnt);
    }
}
