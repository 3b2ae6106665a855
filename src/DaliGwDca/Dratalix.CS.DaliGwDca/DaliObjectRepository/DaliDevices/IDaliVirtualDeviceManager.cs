using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliVirtualDeviceManager
        : IDaliDeviceManager, ICanFireDebugMsgEvent, IHasBackgroundWorker, IDisposable, ICanFireVirtualDeviceChanged
    {
        bool UseProjectedName { get; set; }

        /// <summary>
        /// create a realdevicecontainer and init object
        /// </summary>
        /// <param name="_daliGroup"></param>
        /// <param name="_realDevice"></param>
        /// <param name="_bShortAddress"></param>
        /// <returns></returns>
        IDaliRealDeviceContainer CreateDaliRealDeviceContainer(IDaliGroup _daliGroup, IDaliRealDevice _realDevice, byte _bShortAddress);

        /// <summary>
        /// create a realdevicecontainer and init object
        /// </summary>
        /// <param name="_sName"></param>
        /// <param name="_bShortAddress"></param>
        /// <param name="_daliGroup"></param>
        /// <returns></returns>
        IDaliRealDeviceContainer CreateEmptyDaliRealDeviceContainer(string _sName, byte _bShortAddress, IDaliGroup _daliGroup);

        /// <summary>
        /// do a complete commissioning synchronously
        /// </summary>
        void DoCommissionVirtualDaliDevicesInEtsProjectSync();

        /// <summary>
        /// do nothing.
        /// </summary>
        void DoLoadVirtualDaliDevicesFromEtsProject();

        bool IsLoadDaliDevicesFromEtsProjectWorkerBusy();

        /// <summary>
        /// do nothing.
        /// </summary>
        void DoCancelLoadDaliDevicesFromEtsProject();

        /// <summary>
        /// fill the lists of commissioning object with all table with group assigmnets of all dali groups
        /// </summary>
        /// <param name="_liGroupAssigments"></param>
        void FillGroupAssigmentsList(ref List<GroupAssignmentTable> _liGroupAssigments);

        /// <summary>
        /// get a dali group from instance number
        /// </summary>
        /// <param name="_nInstanceNumber"></param>
        /// <returns></returns>
        IDaliGroup GetDaliGroupFromInstanceNumber(uint _nInstanceNumber);

        /// <summary>
        /// get all dali groups
        /// </summary>
        /// <param name="_liDaliGroups"></param>
        /// <returns></returns>
        int GetDaliGroups(ref List<IDaliGroup> _liDaliGroups);

        /// <summary>
        /// get all dali groups matching filter criteria
        /// </summary>
        /// <param name="_liDaliGroups"></param>
        /// <param name="_fnIsSelected"></param>
        /// <param name="_enState"></param>
        /// <param name="_enCommissioningState"></param>
        /// <returns></returns>
        int GetDaliGroups(ref List<IDaliGroup> _liDaliGroups
                        , bool? _fnIsSelected
                        , EnumDaliDeviceState? _enState
                        , EnumDaliDeviceCommissioningState? _enCommissioningState);

        /// <summary>
        /// get a dali single device from short address
        /// </summary>
        /// <param name="_bShortAddress"></param>
        /// <returns></returns>
        IDaliSingleDevice GetDaliSingleDeviceFromShortAddress(byte _bShortAddress);

        /// <summary>
        /// get all dali single devices
        /// </summary>
        /// <param name="_liDaliSingleDevices"></param>
        /// <returns></returns>
        int GetDaliSingleDevices(ref List<IDaliSingleDevice> _liDaliSingleDevices);

        /// <summary>
        /// gets all dali single devices matching filter criteria
        /// </summary>
        /// <param name="_liDaliSingleDevices"></param>
        /// <param name="_fnIsSelected"></param>
        /// <param name="_enState"></param>
        /// <param name="_enCommissioningState"></param>
        /// <returns></returns>
        int GetDaliSingleDevices(ref List<IDaliSingleDevice> _liDaliSingleDevices
                               , bool? _fnIsSelected
                               , EnumDaliDeviceState? _enState
                               , EnumDaliDeviceCommissioningState? _enCommissioningState);

        /// <summary>
        /// gets all dali groups, dali single devices and rdcs matching filter criteria
        /// </summary>
        /// <param name="_liDaliVirtualDevices"></param>
        /// <param name="_fnIsSelected"></param>
        /// <param name="_enState"></param>
        /// <param name="_enCommissioningState"></param>
        /// <returns></returns>
        int GetDaliVirtualDevices(ref List<IDaliVirtualDevice> _liDaliVirtualDevices
                                , bool? _fnIsSelected
                                , EnumDaliDeviceState? _enState
                                , EnumDaliDeviceCommissioningState? _enCommissioningState);

        /// <summary>
        /// gets a null object enumerator of dali groups
        /// use this to work with results
        /// </summary>
        IEnumerable<IDaliGroup> GetEnumerableOfDaliGroups();

        /// <summary>
        /// gets a null object enumerator of dali rdcs
        /// use this to work with results
        /// </summary>
        IEnumerable<IDaliRealDeviceContainer> GetEnumerableOfDaliRealDeviceContainers();

        /// <summary>
        /// gets a null object enumerator of dali single devices
        /// use this to work with results
        /// </summary>
        IEnumerable<IDaliSingleDevice> GetEnumerableOfDaliSingleDevices();

        /// <summary>
        /// gets a null object enumerator of dali single devices matching filter criteria
        /// use this to work with results
        /// </summary>
        IEnumerable<IDaliSingleDevice> GetEnumerableOfDaliSingleDevicesMatch(bool? _fnIsSelected
                                                                           , EnumDaliDeviceState? _enState
                                                                           , EnumDaliDeviceCommissioningState? _enCommissioningState);

        /// <summary>
        /// gets a null object enumerator of dali groups, dali single devices and rdcs
        /// use this to work with results
        /// </summary>
        IEnumerable<IDaliVirtualDevice> GetEnumerableOfDaliVirtualDevices();

        /// <summary>
        /// gets a null object enumerator of dali groups, dali single devices and rdcs matching filter criteria
        /// use this to work with results
        /// </summary>
        IEnumerable<IDaliVirtualDevice> GetEnumerableOfDaliVirtualDevicesMatch(bool? _fnIsSelected
                                                                             , EnumDaliDeviceState? _enState
                                                                             , EnumDaliDeviceCommissioningState? _enCommissioningState);

        /// <summary>
        /// get count of all daliSingleDevices
        /// </summary>
        /// <returns></returns>
        int GetNumberOfDaliSingleDevices();

        /// <summary>
        /// only selected device can be one!
        /// </summary>
        IDaliVirtualDevice GetSelectedVirtualDevice();

        /// <summary>
        /// state for dali gateway
        /// </summary>
        /// <returns></returns>
        bool HasAssignedDaliGroup();

        /// <summary>
        /// state for dali gateway
        /// </summary>
        /// <returns></returns>
        bool HasAssignedDaliSingleDevice();

        /// <summary>
        /// true if list contains groups
        /// </summary>
        /// <returns></returns>
        bool HasDaliGroup();

        /// <summary>
        /// true if list contains rdc
        /// </summary>
        /// <returns></returns>
        bool HasDaliRealDeviceContainer();

        /// <summary>
        /// true if list contains single devices
        /// </summary>
        /// <returns></returns>
        bool HasDaliSingleDevice();

        /// <summary>
        /// remove dali real device container from iternal list
        /// </summary>
        /// <param name="_realDeviceContainer"></param>
        /// <returns></returns>
        bool RemoveDaliRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer);

        /// <summary>
        /// only not assigned containers can be removed
        /// </summary>
        /// <returns></returns>
        int RemoveAllNotAssignedDaliRealDeviceContainers();

        /// <summary>
        /// remove all not assigned rdc of given group
        /// </summary>
        /// <param name="_daliGroup"></param>
        /// <returns></returns>
        int RemoveNotAssignedDaliRealDeviceContainersFromDaliGroup(IDaliGroup _daliGroup);

        /// <summary>
        /// remove all not assigned rdc of a list of dali group
        /// </summary>
        /// <param name="_liDaliGroups"></param>
        /// <returns></returns>
        int RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(List<IDaliGroup> _liDaliGroups);

        /// <summary>
        /// returns the name of device
        /// </summary>
        /// <param name="_daliVirtualDevice"></param>
        /// <param name="_sName">assigned name</param>
        /// <returns>if empty, next free number for device type</returns>
        string RenameDaliVirtualDevice(IDaliVirtualDevice _daliVirtualDevice, string _sName);

        /// <summary>
        /// save daligroup to database and mark it as saved if no error.
        /// </summary>
        /// <param name="_daliGroup"></param>
        void SaveDaliGroup(IDaliGroup _daliGroup);

        /// <summary>
        /// save daligroup-groupassignments to database and mark it as saved if no error.
        /// </summary>
        /// <param name="_daliGroup"></param>
        /// <param name="_groupAssignmentTable"></param>
        void SaveDaliGroupGroupAssignments(IDaliGroup _daliGroup, GroupAssignmentTable _groupAssignmentTable);

        /// <summary>
        /// save emptyContainersOfDaliGroup of all groups to database and mark groups as saved if
        /// no error occured.
        /// </summary>
        void SaveDaliGroupsEmptyContainers();

        /// <summary>
        /// save GroupAssignments of all groups to database and mark groups as saved if
        /// no error occured.
        /// </summary>
        void SaveDaliGroupsGroupAssignments();

        /// <summary>
        /// save emptyContainersOfDaliGroup and GroupAssignments of all groups to database and mark groups as saved if
        /// no error occured.
        /// </summary>
        void SaveDaliGroupsGroupAssignmentsAndEmptyContainers();

        /// <summary>
        /// save dali single device to database and mark it as saved if no error.
        /// </summary>
        /// <param name="_singleDevice"></param>
        void SaveDaliSingleDevice(IDaliSingleDevice _singleDevice);
    }
}
