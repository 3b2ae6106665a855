using Mvvm.Framework;
using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// group interface oof dali groups from database and etsproject. mostly used by managers.
    /// </summary>
    public interface IDaliGroup
        : IDaliVirtualDevice
    {
        /// <summary>
        /// dali standard or user content
        /// </summary>
        EnumDaliGroupType GroupType { get; }

        /// <summary>
        /// get a list of assigned oder not assigned realdevicecontainers of this group.
        /// </summary>
        List<IDaliRealDeviceContainer> AssignedRealDeviceContainers { get; set; }

        /// <summary>
        /// get count of assigned oder not assigned realdevicecontainers of this group
        /// </summary>
        int CountAssignedRealDeviceContainers { get; }

        /// <summary>
        /// true if at least one not assigned realdevicecontainer exists in list
        /// </summary>
        bool HasNotAssignedRealDeviceContainer { get; }

        /// <summary>
        /// get a list of all assigned realdevices in group
        /// contains only devices from type save or moveable.
        /// </summary>
        List<IDaliRealDevice> AssignedRealDevices { get; }

        /// <summary>
        /// count all assigned realdevices
        /// </summary>
        int CountAssignedRealDevices { get; }

        /// <summary>
        /// specific table for migration of ets project and etsbonntable of knxprod file
        /// </summary>
        EmptyContainerTable EmptyContainerTable { get; }

        /// <summary>
        /// specific table for migration of ets project 
        /// and etsbonntable of knxprod file
        /// </summary>
        GroupAssignmentTable GroupAssignmentTable { get; }

        /// <summary>
        /// add realdevicecontainer to list, if exists, replace it.
        /// </summary>
        void AddRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer);

        /// <summary>
        /// assign realdevice to realdevicecontainer
        /// </summary>
        /// <param name="_realDevice"></param>
        /// <param name="_bShortAddressForRealDeviceContainer">only used if no empty container found.</param>
        /// <param name="_fncCreateRealDeviceContainer">only used if no empty container found. creates a new one.</param>
        void AssignRealDeviceOrCreateContainer(IDaliRealDevice _realDevice, byte _bShortAddressForRealDeviceContainer, Func<IDaliGroup, IDaliRealDevice, byte, IDaliRealDeviceContainer> _fncCreateRealDeviceContainer);

        /// <summary>
        /// assign real device to empty container
        /// no check performed if containers is not empty or device is null!
        /// </summary>
        /// <param name="_realDeviceContainer"></param>
        /// <param name="_realDevice"></param>
        void AssignRealDeviceToEmptyContainer(IDaliRealDeviceContainer _realDeviceContainer, IDaliRealDevice _realDevice);

        /// <summary>
        /// deassgin the realdevicecontainer of the realdevice
        /// searches for the rdc! it works, but every container cost time!
        /// </summary>
        /// <param name="_realDevice">realdevice will be set to null</param>
        void DeAssignRealDevice(IDaliRealDevice _realDevice);

        /// <summary>
        /// deassgin the realdevicecontainers of the realdevices
        /// is faster than select only one of list
        /// </summary>
        /// <param name="_liRealDevices">realdevice will be set to null</param>
        void DeAssignRealDevices(List<IDaliRealDevice> _liRealDevices);

        /// <summary>
        /// deassign all realdevices from all realdevicecontainers!
        /// realdevices will not be deleted.
        /// </summary>
        void DeAssignAllRealDevices();

        /// <summary>
        /// get realdevice containter from realdevice
        /// </summary>
        /// <returns></returns>
        IDaliRealDeviceContainer GetRealDeviceContainer(IDaliRealDevice _realDevice);

        /// <summary>
        /// remove a container from list!
        /// </summary>
        /// <param name="_realDeviceContainer"></param>
        bool RemoveRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer);
    }
}
