using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// base interface of a device manager for supporting any type of device
    /// should implement BackgroundWorker for load and store devices.
    /// </summary>
    public interface IDeviceManager
        : IHasBackgroundWorker, IDisposable, ICanFireDebugMsgEvent
    {
        #region manager properties
            IDevicesCache DevicesCache { get; }

            /// <summary>
            /// pass through to/from etsproject iterator
            /// </summary>
            IEnumerable<IDevice> Devices { set; }
        #endregion

        #region events
            /// <summary>
            /// fires if ets etsProject has changed
            /// </summary>
            event EventHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs> DeviceCollectionChanged;

            /// <summary>
            /// fires if ets devices in cache have changed!
            /// </summary>
            event EventHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs> DevicesCacheChanged;

            /// <summary>
            /// fires after load devices task did completed
            /// </summary>
            event EventHandler<RunWorkerCompletedEventArgs> DeviceCacheLoadDevicesCompleteEvent;

            /// <summary>
            /// fires if load devices progress value has changed
            /// </summary>
            event EventHandler<ProgressChangedEventArgs> DeviceCacheLoadDevicesProgressChangedEvent;
        #endregion

        #region manager methods
            /// <summary>
            /// force update of device state and do transaction end if necessary.
            /// this update all device state of cache and should be call after open/update commissioning
            /// because state of only selected devices can change.
            /// </summary>
            void CheckAndUpdateDeviceState(ICSDevice _csDevice, bool _fOpenUpdateOverridesUpdate, Func<bool> _fncDoCancel);

            /// <summary>
            /// count selected bus devices in cache
            /// </summary>
            int CountSelectedDevicesInCache();

            /// <summary>
            /// determine max usable apdu length for device and try to set it
            /// </summary>
            /// <param name="_device"></param>
            /// <returns>error = 0 else max usable length</returns>
            int DetermineMaxUsableApduLengthToDevice(IDevice _device);
            void DoLoadDevicesFromEtsProject(Dictionary<ushort, System.Collections.Generic.HashSet<ulong>> _dicSupportedHWTypesForManufacturer);

            /// <summary>
            /// executes load devices task without worker thread and report events.
            /// </summary>
            /// <returns>false if exception occurs</returns>
            bool DoLoadDevicesFromEtsProjectSync(Dictionary<ushort, System.Collections.Generic.HashSet<ulong>> _dicSupportedHWTypesForManufacturer
                                                , Func<int, object, bool> _fncReportProgress);

            /// <summary>
            /// del all devices which are visible in ets project (allready loaded or DeviceManager SupportsDevice)
            /// and check it if fits to search criteria (instanceNumber)
            /// </summary>
            /// <returns></returns>
            IEnumerable<IDevice> GetAllDevicesFromEts();

            /// <summary>
            /// returns mathch if device with instanceNumber is installed in ets
            /// </summary>
            /// <param name="_sId"></param>
            /// <returns></returns>
            ICSDevice GetDeviceFromCache(string _sId);

            /// <summary>
            /// returns only selected (checkbox) csdevices with state
            /// </summary>
            /// <returns></returns>
            Dictionary<string, ICSDevice>.ValueCollection GetDevicesFromCache();

            /// <summary>
            /// return list of devices matching filter arguments
            /// </summary>
            /// <param name="_liDevices"></param>
            /// <param name="_liCSDevices"></param>
            /// <param name="_fCheckIndividualAddress"></param>
            /// <param name="_fnIsSelected"></param>
            /// <param name="_enStates"></param>
            /// <returns></returns>
            int GetDevicesFromCache(ref List<IDevice> _liDevices
                                 , ref List<ICSDevice> _liCSDevices
                                 , bool _fCheckIndividualAddress
                                 , bool? _fnIsSelected
                                 , EnumDeviceState? _enStates);

            /// <summary>
            /// returns only selected (checkbox) csdevices with state
            /// </summary>
            /// <returns></returns>
            List<ICSDevice> GetListOfCachedDevices();

            /// <summary>
            /// return only selected (checkbox) csdevices
            /// </summary>
            /// <param name="_liSelectedDevices"></param>
            /// <returns></returns>
            int GetSelectedDevicesFromCache(ref List<ICSDevice> _liSelectedDevices);

            /// <summary>
            /// return only selected (checkbox) csdevices with state
            /// </summary>
            /// <param name="_liSelectedDevices"></param>
            /// <param name="_enStates"></param>
            /// <returns></returns>
            int GetSelectedDevicesFromCache(ref List<ICSDevice> _liSelectedDevices
                                          , EnumDeviceState? _enStates);

            /// <summary>
            /// return only selected (checkbox) csdevices with state != EnumDeviceState.Error
            /// </summary>
            /// <param name="_liSelectedDevicesWithState"></param>
            /// <returns></returns>
            int GetSelectedDevicesWithStateFromCache(ref List<ICSDevice> _liSelectedDevicesWithState);

            /// <summary>
            /// return true if one device exists in cache
            /// </summary>
            /// <returns></returns>
            bool HasDevice();

            /// <summary>
            /// return true if one device exists (unknown initial state) and has other state then EnumDeviceState.unknown.
            /// </summary>
            /// <returns></returns>
            bool HasDeviceWithStateExceptUnknown();
            /// <summary>
            /// return true if one device is selected (unknown initial state)
            /// </summary>
            /// <returns></returns>
            bool HasSelectedDevice();

            /// <summary>
            /// return true if one device has state 
            /// </summary>
            /// <returns></returns>
            bool HasSelectedDeviceWithState(EnumDeviceState? _enStates);

            /// <summary>
            /// return true if one device is selected and has state except unknown and error(unknown initial state)
            /// </summary>
            /// <returns></returns>
            bool HasSelectedDeviceWithStateExceptUnknownAndError();

            /// <summary>
            /// return true if one device is selected and has state EnumDeviceState::Update or EnumDeviceState::OpenUpdate
            /// </summary>
            /// <returns></returns>
            bool HasSelectedDeviceWithStateUpdateOrOpenUpdate();

            /// <summary>
            /// init all members
            /// </summary>
            void Init(HashSet<ushort> _hsSupportedManufacturerIds      = null
                    , Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer = null);
        #endregion
    }
}
