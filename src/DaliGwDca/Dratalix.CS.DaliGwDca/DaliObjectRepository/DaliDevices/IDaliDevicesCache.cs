using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliDevicesCache
        : IDisposable, ICanFireDevicesCacheChanged, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// contains all instances of DaliRealDevice, DaliVirutalDevice and subclasses of this types
        /// Key = GuId of device
        /// </summary>
        Dictionary<Guid,IDaliBaseDevice> DaliDevices { get; }

        #region DaliDevices
            void Clear();

            /// <summary>
            /// add valid device to DaliDevices
            /// </summary>
            /// <param name="_baseDevice">device implements base interface of device</param>
            void AddDaliDevice(IDaliBaseDevice _baseDevice);

            /// <summary>
            /// remove device from DaliDevices.
            /// do NOT use when removing devices from cache for correct updating of cache! Use methods
            /// of mangers for removing devices.
            /// </summary>
            /// <param name="_baseDevice">device implements base interface of device</param>
            /// <returns>true if remove, false if device does not exists</returns>
            bool RemoveDaliDevice(IDaliBaseDevice _baseDevice);

            /// <summary>
            /// get a device from DaliDevices typecast to base interface if exists.
            /// </summary>
            /// <param name="_gId"></param>
            /// <returns></returns>
            IDaliBaseDevice GetDaliBaseDevice(Guid _gId);

            /// <summary>
            /// get a device from DaliDevices typecast to DaliRealDevice interface if exists.
            /// </summary>
            /// <param name="_gId"></param>
            /// <returns></returns>
            IDaliRealDevice GetDaliRealDevice(Guid _gId);

            /// <summary>
            /// get a device from DaliDevices typecast to DaliVirtualDevice interface if exists.
            /// </summary>
            /// <param name="_gId"></param>
            /// <returns></returns>
            IDaliVirtualDevice GetDaliVirtualDevice(Guid _gId);

            // return all Daliobjects from DaliDevices without keys
            Dictionary<Guid, IDaliBaseDevice>.ValueCollection GetDaliBaseDevices();

            /// <summary>
            /// get all devices of cache
            /// </summary>
            /// <returns>all devices in list</returns>
            List<IDaliBaseDevice> GetListOfDaliBaseDevices();

            /// <summary>
            /// get all real devices of cache
            /// </summary>
            /// <returns>only real devices in list</returns>
            List<IDaliRealDevice> GetDaliRealDevices();

            /// <summary>
            /// get all virtual devices of cache
            /// </summary>
            /// <returns>only virtual devices in list</returns>
            List<IDaliVirtualDevice> GetDaliVirtualDevices();

            /// <summary>
            /// check if cache has dali devices
            /// </summary>
            /// <returns>true = device found, false not found any device</returns>
            bool HasDaliDevice();
        #endregion

        #region for filling cache fast
            /// <summary>
            /// add all real devices of list to cache
            /// </summary>
            /// <param name="_liDaliRealDevices"></param>
            void AddDaliDevicesFromListToCache(List<IDaliRealDevice> _liDaliRealDevices);

            /// <summary>
            /// add all devices of list to cache
            /// </summary>
            /// <param name="_liDaliBaseDevices"></param>
            void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliBaseDevice> _liDaliBaseDevices);

            /// <summary>
            /// add all real devices of list to cache
            /// </summary>
            /// <param name="_liDaliRealDevices"></param>
            void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliRealDevice> _liDaliRealDevices);

            /// <summary>
            /// add all virtual devices of list to cache
            /// </summary>
            /// <param name="_liDaliVirtualDevices"></param>
            void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliVirtualDevice> _liDaliVirtualDevices);
        #endregion
    }
}
