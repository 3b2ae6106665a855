/*
 * Declares the contract for matching real DALI devices found on a gateway to virtual devices from
 * the ETS project, and for running commissioning and gateway loading as background jobs.
 * Implementations get the real and virtual device managers through settable properties rather than
 * through a constructor. Each long-running job has a Do method that starts it, an Is...Busy query
 * and a DoCancel method. It reports back through a paired completion event and, where one is
 * declared, a progress event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliAssignmentManager : IHasBackgroundWorker, ICanFireAssignmentChanged, ICanFireDebugMsgEvent
    {
        IDaliRealDeviceManager RealDeviceManager { get; set; }
        IDaliVirtualDeviceManager VirtualDeviceManager { get; set; }

        EnumDaliSystem DaliSystem { get; }

        bool UseProjectedName { get; }

        /// <summary>
        /// Completion and progress use the System.ComponentModel BackgroundWorker argument types.
        /// Results, errors and cancellation therefore arrive through
        /// RunWorkerCompletedEventArgs.Result, Error and Cancelled, and progress arrives through
        /// ProgressPercentage and UserState.
        /// </summary>
        event EventHandler<RunWorkerCompletedEventArgs> CommissionDaliDevicesCompleteEvent;
        event EventHandler<ProgressChangedEventArgs> CommissionDaliDevicesProgressChangedEvent;

        /// <summary>
        /// Loading from the ETS project completes with its own event-args type instead of
        /// RunWorkerCompletedEventArgs, and no progress event is declared for it here.
        /// </summary>
        event EventHandler<Events.LoadDaliDevicesFromEtsProjectCompleteEventArgs> LoadDaliDevicesCompleteEvent;
        event EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromGatewayCompleteEvent;
        event EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromGatewayProgressChangedEvent;

        void Init();

        /// <summary>
        /// The selection-based variants take no arguments. The overloads below name the virtual
        /// device and the real devices explicitly.
        /// </summary>
        bool CanAssignSelectedDevices();
        bool CanDeAssignSelectedDevices();

        bool CanAssignDevices(IDaliVirtualDevice _virtualDevice, List<IDaliRealDevice> _liRealDevices);
        bool CanDeAssignDevices(IDaliVirtualDevice _virtualDevice);

        bool CheckAndRemoveUnknownDaliRealDevices(List<IDaliRealDevice> _liFoundExistingDaliRealDevices);

        /// <summary>
        /// Both lists are passed by ref, so an implementation may replace the caller's list objects
        /// and not just their contents. Callers should read their variables again after the call.
        /// </summary>
        bool CheckChangedDaliRealDevices(List<IDaliRealDevice> _liChangedDaliRealDevices,
                                         int _nNumberOfNewFoundDaliRealDevices,
                                         ref List<IDaliRealDevice> _liExistingDaliRealDevices,
                                         ref List<IDaliRealDevice> _liNewDaliRealDevices);
        bool CorrectShortAddressesOfNotAssignedDaliRealDevices();

        bool AssignSelectedDevices();
        bool DeAssignSelectedDevices();

        void AssignRealDeviceToDaliGroup(IDaliGroup _daliGroup,
                                         IDaliRealDevice _realDevice);

        void AssignRealDevicesToDaliGroup(IDaliGroup _daliGroup,
                                          List<IDaliRealDevice> _liRealDevices);

        void AssignRealToSingleDevice(IDaliSingleDevice _singleDevice,
                                      IDaliRealDevice _realDevice);

        void AssignRealDeviceToContainer(IDaliRealDeviceContainer _realDeviceContainer,
                                         IDaliRealDevice _realDevice);

        void DeAssignAllDevices();

        void DeAssignAllRealDevicesFromGroup(IDaliGroup _daliGroup);

        void DeAssignRealDevice(IDaliRealDevice _realDevice);

        void DeAssignRealDeviceFromGroup(IDaliGroup _daliGroup,
                                         IDaliRealDevice _realDevice);

        void DeAssignRealFromSingleDevice(IDaliSingleDevice _singleDevice);

        void DeAssignRealDeviceFromContainer(IDaliRealDeviceContainer _realDeviceContainer);

        /// <summary>
        /// DoCommissioning takes the device communication object explicitly.
        /// DoLoadDaliDevicesFromGateway takes the same compatibility and partial-commissioning
        /// booleans plus a third, brightness-related flag.
        /// </summary>
        void DoCommissioning(IDeviceCommunication _deviceCommunication,
                             bool _fCompatibilityMode,
                             bool _fPartialCommissioning);

        void DoCommissionDaliDevicesInEtsProject();
        void DoCommissionDaliGroupsInEtsProject();

        /// <summary>
        /// DoCancelCommissionDaliDevices returns void. A caller learns that the job stopped only
        /// through CommissionDaliDevicesCompleteEvent or by polling IsCommissionDaliDevicesBusy.
        /// </summary>
        bool IsCommissionDaliDevicesBusy();
        void DoCancelCommissionDaliDevices();

        void DoLoadDaliDevicesFromGateway(bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness);
        void DoCancelLoadDaliDevicesFromGateway();
        bool IsLoadDaliDevicesFromGatewayWorkerBusy();
    }
}
