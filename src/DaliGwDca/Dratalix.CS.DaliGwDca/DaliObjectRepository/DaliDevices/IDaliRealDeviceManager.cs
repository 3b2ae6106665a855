using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// interface of a realdevicemanager. there is only one instance of dalirealdevice instances!
    /// </summary>
    public interface IDaliRealDeviceManager
        : IDaliDeviceManager, ICanFireDebugMsgEvent, IHasBackgroundWorker, IDisposable, ICanFireCommissioningRequiredChangedEvent, ICanFireRealDeviceChanged
    {
        /// <summary>
        /// TRUE if a real device is multi assigned. this means, it is assigned 
        /// more than one time to any other virtual or real (for rdc) device.
        /// </summary>
        bool MultiAssignedDaliRealDeviceExists { get; }

        /// <summary>
        /// return true if any real device is in a state which need a commissioningtest e.g. device was
        /// overwritten by another dali device
        /// </summary>
        bool IsCommissioningRequired { get; }

        #region UserInterface
            /// <summary>
            /// change behavior if loading devices from project.
            /// true = assigned name is used
            /// false = device name is used
            /// </summary>
            bool UseProjectedName { get; set; }
        #endregion

        #region event
            /// <summary>
            /// RunWorkerCompleted
            /// </summary>
            event EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromGatewayCompleteEvent;

            /// <summary>
            /// ProgressChanged
            /// </summary>
            event EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromGatewayProgressChangedEvent;
        #endregion

        #region manager method
        /// <summary>
        /// add devices of list to cache, do not clear cache before!
        /// do only changed devices added
        /// </summary>
        /// <param name="_liDaliRealDevices"></param>
        void AddDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices);

        /// <summary>
        /// only not assigned containers can be removed
        /// </summary>
        /// <returns></returns>
        bool CanRemoveAllSelectedDaliRealDevices();

        /// <summary>
        /// iterates thru list of dali devices and update single devieces and virutal devices
        /// </summary>
        void CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();

        /// <summary>
        /// check all devices for replacement
        /// if a daliRealDevice was switched against another daliRealDevice i.e. from a defect device against a new one,
        /// any reference in the daliSingleDevice would not be valid. In this case we fix the references here, so that the user
        /// would not need to fix this manually.
        /// </summary>
        /// <param name="_daliRealDeviceToCheck"></param>
        /// <returns></returns>
        bool CheckAndCorrectReplacedDaliRealDevice(IDaliRealDevice _daliRealDeviceToCheck);

        /// <summary>
        /// cancel search for dali devices in gateway
        /// </summary>
        void DoCancelLoadDaliDevicesFromGateway();

        /// <summary>
        /// search for dali devices in gateway
        /// </summary>
        /// <param name="_databaseManager"></param>
        void DoLoadDaliDevicesFromGateway(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, IDaliAssignmentManager _daliAssignmentManager, IDaliRealDeviceManager _daliRealDeviceManager, bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness);

        /// <summary>
        /// check worker busy
        /// </summary>
        /// <returns></returns>
        bool IsLoadDaliDevicesFromGatewayWorkerBusy();

        /// <summary>
        /// do nothing
        /// </summary>
        void DoCancelLoadDaliDevicesFromEtsProject();

        /// <summary>
        /// do nothing
        /// </summary>
        void DoLoadRealDaliDevicesFromEtsProject();

        /// <summary>
        /// compare all compigurerealdevices with the cached and create two lists with old existing
        /// and new ones.
        /// </summary>
        /// <param name="_liAllDaliRealDevices"></param>
        /// <param name="_nNumberOfNewFoundDaliRealDevices"></param>
        /// <param name="_liExistingDaliRealDevices"></param>
        /// <param name="_liNewDaliRealDevices"></param>
        /// <param name="_liChangedDaliRealDevices"></param>
        void FilterExistingAndNewDaliRealDevices(List<IDaliRealDevice> _liAllDaliRealDevices
            , int _nNumberOfNewFoundDaliRealDevices
            , ref List<IDaliRealDevice> _liExistingDaliRealDevices
            , ref List<IDaliRealDevice> _liNewDaliRealDevices
            , ref List<IDaliRealDevice> _liChangedDaliRealDevices);

        /// <summary>
        /// fill the lists of commissioning object with all found dali devices
        /// </summary>
        /// <param name="_dicDaliDeviceTypesWithEvgNumber"></param>
        /// <param name="_dicSubInfosOfDaliDeviceTypesWithEvgNumber"></param>
        /// <param name="_dicLongAddressesWithEvgNumber"></param>
        void FillFoundRealDevicesLists(ref Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber
            , ref Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber
            , ref Dictionary<int, uint> _dicLongAddressesWithEvgNumber);

        /// <summary>
        /// get a dali real device from assigned shortaddress
        /// </summary>
        /// <param name="_bShortAddress"></param>
        /// <returns></returns>
        IDaliRealDevice GetDaliRealDeviceFromAssignedShortAddress(byte _bShortAddress);

        /// <summary>
        /// get a dali real device from available shortaddress
        /// </summary>
        /// <param name="_bShortAddress"></param>
        /// <returns></returns>
        IDaliRealDevice GetDaliRealDeviceFromShortAddress(byte _bShortAddress);

        /// <summary>
        /// get all IDaliRealDevice from cache and fills a list with
        /// </summary>
        /// <param name="_liDaliRealDevices"></param>
        /// <returns></returns>
        int GetDaliRealDevices(ref List<IDaliRealDevice> _liDaliRealDevices);

        /// <summary>
        /// get all IDaliRealDevice from cache and fills a list with
        /// </summary>
        /// <param name="_liDaliRealDevices"></param>
        /// <param name="_fnIsSelected"></param>
        /// <param name="_enState"></param>
        /// <param name="_enCommissioningState"></param>
        /// <returns></returns>
        int GetDaliRealDevices(ref List<IDaliRealDevice> _liDaliRealDevices
                             , bool? _fnIsSelected
                             , EnumDaliDeviceState? _enState
                             , EnumDaliDeviceCommissioningState? _enCommissioningState);

        /// <summary>
        /// do not execute code in while loop for each item, so use this method
        /// http://stackoverflow.com/questions/22566763/improving-performance-for-while-loop
        /// or call ToList() before foreach
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevices();

        /// <summary>
        /// do not execute code in while loop for each item, so use this method
        /// http://stackoverflow.com/questions/22566763/improving-performance-for-while-loop
        /// or call ToList() before foreach
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesMatch(bool? _fnIsSelected
                             , EnumDaliDeviceState? _enState
                             , EnumDaliDeviceCommissioningState? _enCommissioningState);

        /// <summary>
        /// do not execute code in while loop for each item, so use this method
        /// http://stackoverflow.com/questions/22566763/improving-performance-for-while-loop
        /// or call ToList() before foreach
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByInstanceNumber();

        /// <summary>
        /// do not execute code in while loop for each item, so use this method
        /// http://stackoverflow.com/questions/22566763/improving-performance-for-while-loop
        /// or call ToList() before foreach
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByName();

        /// <summary>
        /// do not execute code in while loop for each item, so use this method
        /// http://stackoverflow.com/questions/22566763/improving-performance-for-while-loop
        /// or call ToList() before foreach
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByShortAddress();

        /// <summary>
        /// get only selected IDaliRealDevice from cache and fills a list with
        /// </summary>
        /// <param name="_liSelectedDaliRealDevices"></param>
        /// <returns></returns>
        int GetSelectedDaliRealDevices(ref List<IDaliRealDevice> _liSelectedDaliRealDevices);
        #endregion

        #region IManager implementation
        /// <summary>
        /// init all members
        /// </summary>
        /// <param name="_deviceCommunication"></param>
        void Init(IDeviceCommunication _deviceCommunication);

        /// <summary>
        /// init only changed devices of list (for navigation, project open and gateway save)
        /// do not clear cache before!
        /// </summary>
        /// <param name="_liDaliRealDevices"></param>
        void InitNewDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices);

        /// <summary>
        /// remove all dali real devices from collection
        /// </summary>
        void RemoveAllDaliRealDevices();

        /// <summary>
        /// deletes all not assigned daliRealDevices in model and database of selected groups.
        /// HasChanges will set to true, every device must be saved with saveDatabase().
        /// </summary>
        /// <returns>count of removed items</returns>
        int RemoveAllSelectedNotAssignedDaliRealDevices();

        /// <summary>
        /// remove a not assigned daliRealDevices in model and database.
        /// HasChanges will set to true, every device must be saved with saveDatabase().
        /// use from UI only
        /// </summary>
        bool RemoveNotAssignedDaliRealDevice(IDaliRealDevice _daliRealDevice);

        /// <summary>
        /// deletes a list of not assigned daliRealDevices in model and database.
        /// HasChanges will set to true, every device must be saved with saveDatabase().
        /// </summary>
        /// <returns>count of removed items</returns>
        int RemoveNotAssignedDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices);

        /// <summary>
        /// return assigned name of dalidevice
        /// </summary>
        /// <param name="_daliRealDevice"></param>
        /// <param name="_sName">assigned name</param>
        /// <returns>if empty, next free number for device type</returns>
        string RenameDaliRealDevice(IDaliRealDevice _daliRealDevice, string _sName);

        /// <summary>
        /// save DaliRealDevice to database and mark it as saved if no error.
        /// use from UI only
        /// </summary>
        /// <param name="_realDevice"></param>
        void SaveDaliRealDevice(IDaliRealDevice _realDevice);
        #endregion
    }
}
