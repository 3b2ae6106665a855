/*
 * Declares lookup over DALI devices held in a cache and keyed by Guid, with queries that filter by
 * selection, assignment state and commissioning state. Loading from the ETS project is reported
 * through a completion event and a progress event. State tells whether the devices are unknown,
 * loading or loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliDeviceManager : ICanFireDebugMsgEvent
    {
        IDaliDevicesCache DaliDevicesCache { get; }

        EnumDaliDeviceManagerState State { get; }

        EnumDaliSystem DaliSystem { get; }
        event EventHandler<NotifyCollectionChangedEventArgs> DaliDevicesChanged;

        event EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromEtsProjectCompleteEvent;
        event EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromEtsProjectProgressChangedEvent;

        int CountSelectedDaliDevices();
        IDaliBaseDevice GetDaliDevice(Guid _gId);

        List<IDaliBaseDevice> GetDaliDevicesFromIds(List<Guid> _liDeviceIds);

        /// <summary>
        /// The return value is the live value view of a Guid-keyed Dictionary. It reflects later
        /// changes to that dictionary, and enumerating it while the dictionary changes throws
        /// InvalidOperationException.
        /// </summary>
        Dictionary<Guid, IDaliBaseDevice>.ValueCollection GetDaliBaseDevices();
        /// <summary>
        /// Fills a list passed by ref and also returns an int, so the implementation may replace
        /// the caller's list variable as well as report a count.
        /// </summary>
        int GetDaliDevicesFromCache(ref List<IDaliBaseDevice> _liDaliBaseDevices,
                                    bool? _fnIsSelected,
                                    EnumDaliDeviceState? _enDeviceStates,
                                    EnumDaliDeviceCommissioningState? _enCommissioningState);
        List<IDaliBaseDevice> GetListOfDaliDevices();

        /// <summary>
        /// The overload with state arguments adds assignment-state and commissioning-state filters
        /// to the selection filter; both arguments are nullable.
        /// </summary>
        int GetSelectedDaliDevices(ref List<IDaliBaseDevice> _liSelectedDaliDevices);
        int GetSelectedDaliDevices(ref List<IDaliBaseDevice> _liSelectedDaliDevices, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);

        bool HasDaliDevice();
        bool HasDaliDevice(bool? _fnIsSelected,
                           EnumDaliDeviceState? _enState,
                           EnumDaliDeviceCommissioningState? _enCommissioningState);
        bool HasSelectedDaliDevice();
        bool HasSelectedDaliDeviceWithState(EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);

        bool IsMatchDaliDevice(IDaliBaseDevice _baseDevice,
                               bool? _fnIsSelected,
                               EnumDaliDeviceState? _enState,
                               EnumDaliDeviceCommissioningState? _enCommissioningState);
    }
}
