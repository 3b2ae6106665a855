/*
 * Caches devices as ICSDevice objects in a dictionary keyed by a string Id, with a State and
 * change notification from ICanFireDevicesCacheChanged. Devices can be added and removed one at a
 * time, or loaded from an enumeration of project devices. The two events carry
 * BackgroundWorker-style progress and completion arguments, while the Sync loader returns a
 * Boolean and reports progress through a callback.
 */
namespace Dratalix.CS.DaliGwDca
{
    using Dratalix.CS.DaliGwDca.Events;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public interface IDevicesCache : IDisposable, ICanFireDevicesCacheChanged, ICanFireDebugMsgEvent
    {
        #region Properties

        Dictionary<String, ICSDevice> Devices { get; }
        EnumDevicesCacheState State { get; }
        #endregion

        #region Events

        event EventHandler<RunWorkerCompletedEventArgs> LoadDevicesCompleteEvent;
        event EventHandler<ProgressChangedEventArgs> LoadDevicesProgressChangedEvent;
        #endregion

        #region Methods

        /// <summary>
        /// All three filters are optional and default to null; _fnCheckIndividualAddress is a
        /// nullable Boolean, so null is a third state apart from true and false.
        /// </summary>
        void Init(
            Boolean? _fnCheckIndividualAddress = null,
            HashSet<UInt16> _hsSupportedManufacturerIds = null,
            Dictionary<UInt16, HashSet<UInt64>> _dicSupportedHWTypesForManufacturer = null);

        bool IsLoadDevicesFromEtsProjectBusy();
        void DoCancelLoadDevicesFromEtsProject();
        void Clear();
        void AddDevice(ICSDevice _csDevice);
        void RemoveDevice(ICSDevice _csDevice);
        ICSDevice GetDevice(String _sId);
        /// <summary>
        /// A ValueCollection is a live view of its dictionary, not a copy, so it reflects later
        /// adds and removes; GetListOfDevices returns a List instead.
        /// </summary>
        Dictionary<String, ICSDevice>.ValueCollection GetDevices();
        List<ICSDevice> GetListOfDevices();
        Boolean HasDevice();
        void DoLoadDevicesFromDevicesList(
            IEnumerable<Dratalix.Knx.Ets.Sdk.Project.IDevice> _liDevices);

        void DoLoadDevicesFromDevicesList(
            IEnumerable<Dratalix.Knx.Ets.Sdk.Project.IDevice> _liDevices,
            Dictionary<UInt16, HashSet<UInt64>> _dicSupportedHWTypesForManufacturer);

        /// <summary>
        /// The progress callback takes an int and an Object and returns a Boolean.
        /// </summary>
        bool DoLoadDevicesFromDevicesListSync(
            IEnumerable<Dratalix.Knx.Ets.Sdk.Project.IDevice> _liDevices,
            Dictionary<UInt16, HashSet<UInt64>> _dicSupportedHWTypesForManufacturer,
            Func<int, Object, Boolean> _fncReportProgress);
        #endregion
    }
}
