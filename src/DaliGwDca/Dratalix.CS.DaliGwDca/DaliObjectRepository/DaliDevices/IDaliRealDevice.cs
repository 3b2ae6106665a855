using Mvvm.Framework;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// real device interface. every real DALI device (EVGs and so on) in dali system is a element of this type.
    /// </summary>
    public interface IDaliRealDevice
        : IDaliBaseDevice
    {
        /// <summary>
        /// user name of ets
        /// only for display use! is not unique! if empty , column name should name empty
        /// </summary>
        string AssignedName { get; set; }

        /// <summary>
        /// the assigned short address of the device in dali system.
        /// 0xFF (255) if not existing
        /// </summary>
        byte AssignedShortAddress { get; set; }

        /// <summary>
        /// all dali types of device. devices can have more than one DALI device callable through bus
        /// what is not standard, but undivided inside device.
        /// can be nothing(0 elements) but must have at minimum one element.
        /// e.g. evg
        /// </summary>
        List<IDaliDeviceTypeAndSubInfo> DaliDeviceTypeAndSubInfos { get; set; }

        /// <summary>
        /// contains all virtual devices that link to this real device.
        /// values can be dali groups or dali single devices and realdevicecontainer
        /// </summary>
        List<IDaliVirtualDevice> AssignedVirtualDevices { get; set; }

        /// <summary>
        /// count of virtual devices in list with assigned real device
        /// </summary>
        int CountAssignedVirtualDevices { get; }

        /// <summary>
        /// returns if device is assigned to groups or daliSingleDevice or RealDeviceContainer
        /// </summary>
        bool IsAssigned { get; }

        /// <summary>
        /// returns if device is only assigned to a dali group 
        /// </summary>
        bool IsAssignedToDaliGroup { get; }

        /// <summary>
        /// returns if device is only assigned to dali single device
        /// </summary>
        bool IsAssignedToDaliSingleDevice { get; }

        /// <summary>
        /// multitype is if a device has more than one devicetype e.g. multi sensor,
        /// devices with more than one bus adress (master/slave), or RPBAs e.g.
        /// </summary>
        bool IsMultitype { get; }

        /// <summary>
        /// in DALI device can be assigned to more than one group.
        /// this method connects the dali device with a virutal interfae to control.
        /// </summary>
        /// <param name="_virtualDevice">Interface have only a short form device</param>
        /// <param name="_fUpdateCommissioningState">if true, commissioning state will be updated</param>
        void AssignVirtualDevice(IDaliVirtualDevice _virtualDevice, bool _fUpdateCommissioningState = true);

        /// <summary>
        /// do a commissioning for all virutal devices assigned to this device
        /// </summary>
        void Commission();

        /// <summary>
        /// remove a virtual device from list
        /// </summary>
        /// <param name="_virtualDevice"></param>
        void DeAssignVirtualDevice(IDaliVirtualDevice _virtualDevice);

        /// <summary>
        /// remove all virtual device references
        /// </summary>
        void DeAssignAllVirtualDevices();

        /// <summary>
        /// search all virtual device links and get dali single device if available
        /// </summary>
        /// <returns></returns>
        IDaliSingleDevice GetAssignedSingleDevice();

        /// <summary>
        /// get index of a device type
        /// </summary>
        /// <param name="_eDeviceType">devicetype from enum</param>
        /// <returns>uninitialized = not found, else index in list.</returns>
        int GetIndexOfDaliDeviceType(EnumDaliDeviceType _eDeviceType);

        /// <summary>
        /// get suitable instance object for devicetype
        /// </summary>
        /// <param name="_eDeviceType">devicetype to find</param>
        /// <returns>class of SubInformationOfDaliDeviceType,
        /// use GetType() to distinguish different instances</returns>
        SubInformationOfDaliDeviceType GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType _eDeviceType);

        /// <summary>
        /// get unassigned shortaddress for assignment
        /// only useable for moveable multitype devices. multilevel rgbw with one
        /// bus address can not return usable shortaddress.
        /// </summary>
        byte GetShortAddressForAssignment();

        /// <summary>
        /// returns if DeviceType exists in list
        /// </summary>
        /// <param name="_eDeviceType">search for devicetype</param>
        bool HasDaliDeviceType(EnumDaliDeviceType _eDeviceType);
    }
}
