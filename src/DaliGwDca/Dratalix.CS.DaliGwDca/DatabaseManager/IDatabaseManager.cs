using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDatabaseManager
        : IDisposable, ICanFireEtsProgFlagChangedEvent, ICanFireDeviceLastModifiedChangedEvent, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// device connection
        /// </summary>
        IDevice Device { get; set; }

        /// <summary>
        /// project connection
        /// </summary>
        IProject Project { get; }

        /// <summary>
        /// manage parameters
        /// </summary>
        IParameterManager Parameters { get; }

        /// <summary>
        /// manages device parameters
        /// </summary>
        IDeviceParameterManager DeviceParameters { get; }

        /// <summary>
        /// access mutex. mutex should be initialized except signaled (flag "1" == unsignaled!).
        /// in lock state the mutex should be released.
        /// </summary>
        Mutex AccessMutex { get; }

        /// <summary>
        /// compare lastmodified date in project file with read from database. (per project handle = uniqueid). 
        /// if different, a datamodel change has occurred and the event DeviceLastModifiedChanged will be fire.
        /// </summary>
        /// <returns></returns>
        bool CheckIfDeviceLastModifiedChangedAndFireChangedEvent();

        #region flags
            /// <summary>
            /// get all commissioning in device control object
            /// </summary>
            /// <returns></returns>
            EnumEtsDeviceProgState GetEtsProgFlagsPrgParGrp();

            /// <summary>
            /// get device control register commissioned bit
            /// </summary>
            /// <returns></returns>
            bool GetEtsProgFlagApplicationProgramLoaded();

            /// <summary>
            /// set device control register commissioned bit and save
            /// </summary>
            /// <param name="_fValue"></param>
            void SetEtsProgFlagApplicationProgramLoaded(bool _fValue);

            /// <summary>
            /// get device control register commissioned bit
            /// </summary>
            /// <returns></returns>
            bool GetEtsProgFlagCommunicationPartLoaded();

            /// <summary>
            /// set device control register commissioned bit and save
            /// </summary>
            /// <param name="_fValue"></param>
            void SetEtsProgFlagCommunicationPartLoaded(bool _fValue);

            /// <summary>
            /// get device control register commissioned bit
            /// </summary>
            /// <returns></returns>
            bool GetEtsProgFlagIndividualAddressLoaded();

            /// <summary>
            /// set device control register commissioned bit and save
            /// </summary>
            /// <param name="_fValue"></param>
            void SetEtsProgFlagIndividualAddressLoaded(bool _fValue);

            /// <summary>
            /// get device control register CRC bit
            /// </summary>
            /// <returns></returns>
            bool GetEtsProgFlagMediumConfigLoaded();

            /// <summary>
            /// set device control register CRC bit and save
            /// </summary>
            /// <param name="_fValue"></param>
            void SetEtsProgFlagMediumConfigLoaded(bool _fValue);

            /// <summary>
            /// get device control register masterReset bit
            /// </summary>
            /// <returns></returns>
            bool GetEtsProgFlagParametersLoaded();

            /// <summary>
            /// set device control register masterReset bit and save
            /// </summary>
            /// <param name="_fValue"></param>
            void SetEtsProgFlagParametersLoaded(bool _fValue);
        #endregion

        /// <summary>
        /// bulk init database: create datamodel and schema if not exists
        /// </summary>
        void Init();

        /// <summary>
        /// delete all not assigned realdevices
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        void DeleteDaliRealDevicesInDatabase(EnumDaliSystem _eDaliSystem);

        /// <summary>
        /// save MigraDocValues of of EmptyContainerTables from all daligroups to database
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_liEmptyContainers"> list of all </param>
        void SaveDaliGroupsEmptyContainersToDatabase(EnumDaliSystem _eDaliSystem, List<EmptyContainerTable> _liEmptyContainers);

        /// <summary>
        /// save MigraDocValues of of GroupAssignmentTables from all daligroups to database
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_liGroupAssignments"> list of all </param>
        void SaveDaliGroupsGroupAssignmentsToDatabase(EnumDaliSystem _eDaliSystem, List<GroupAssignmentTable> _liGroupAssignments);

        /// <summary>
        /// save daligroup and data to database
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_daliGroup"></param>
        void SaveDaliGroupToDatabase(EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup);

        /// <summary>
        /// save daliRealDevice and data to database
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_daliRealDevice"></param>
        void SaveDaliRealDeviceToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice);

        /// <summary>
        /// save daliRealDevices and data to database
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_daliRealDevices"></param>
        void SaveDaliRealDevicesToDatabase(EnumDaliSystem _eDaliSystem, List<IDaliRealDevice> _daliRealDevices);

        /// <summary>
        /// save csdaliSingleDevice and data to database
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_singleDevice"></param>
        void SaveDaliSingleDeviceToDatabase(EnumDaliSystem _eDaliSystem, IDaliSingleDevice _singleDevice);

        /// <summary>
        /// save commissiondata of csdali device to database
        /// </summary>
        /// <param name="_daliDevices">all scannet dali device list</param>
        void SaveCommissioningData(EnumDaliSystem _eDaliSystem, List<IDaliBaseDevice> _daliDevices);

        void RegisterEventHandlerDevicePropertyChanged();
        void UnregisterEventHandlerDevicePropertyChanged();
    }
}
