/*
 * Declares typed access to the ETS parameters of one DALI gateway interface object, tied to one
 * DALI system. Scalar settings are properties, and per-group values are set by parameter ID and
 * group ID. List-valued parameters for groups, single devices and real devices are built through
 * paired Add and Clear methods. The group assignment tables for both DALI systems are written
 * together in a single call.
 */
using Dratalix.Knx.Ets.Sdk.Database.ModuleTypes;
using System;

namespace Dratalix.CS.DaliGwDca
{
    public interface IInterfaceObjectDeviceDaliGatewayParameter
    {
        EnumDaliSystem DaliSystem { get; }
        /// <summary>
        /// Index is a ushort, matching IInterfaceObjectDeviceParameter.Index.
        /// </summary>
        ushort Index { get; }

        #region Local parameter
        DaliSystemConfigurationParameter DaliSystemConfiguration { get; set; }
        DaliSystemGroupErrorStateParameter DaliSystemGroupErrorState { get; set; }
        GlobalGroupErrorStateParameter GlobalGroupErrorState { get; set; }

        /// <summary>
        /// ProjectDeviceId is a ulong, but DbConst sizes the project device ID at six bytes, so any
        /// value above 0xFFFFFFFFFFFF exceeds that size.
        /// </summary>
        ulong ProjectDeviceId { get; set; }
        #endregion

        void InitGroupTables();
        /// <summary>
        /// Group values are addressed by a uint parameter ID, such as the DbConst IDs, together
        /// with a uint group ID. The enum setter takes a uint, so enum values are cast before the
        /// call.
        /// </summary>
        object GetGroupParameterObject(uint _nParameterId, uint _nGroupId);
        void SetGroupParameterValueAsEnum(uint _nParameterId, uint _nValue, uint _nGroupId);
        void SetGroupParameterValueAsBool(uint _nParameterId, bool _fValue, uint _nGroupId);
        void SetGroupParameterValueAsByte(uint _nParameterId, byte _bValue, uint _nGroupId);
        void SetGroupParameterValueAsUint16(uint _nParameterId, ushort _nValue, uint _nGroupId);
        void SetGroupParameterValueAsUint32(uint _nParameterId, uint _nValue, uint _nGroupId);
        void SetGroupParameterValueAsUint64(uint _nParameterId, ulong _uiValue, uint _nGroupId);
        void SetGroupParameterValueAsArray(uint _nParameterId, byte[] _value, uint _nGroupId);
        void SetGroupParameterValueAsClonedArray(uint _nParameterId, byte[] _value, uint _nGroupId);

        #region Group parameter
        void AddGroupParameterGroupType(EnumDaliGroupType _eGroupType);
        /// <summary>
        /// Each name is passed with a Guid, so a name entry carries the identity of its group or
        /// device.
        /// </summary>
        void AddGroupParameterName(Guid _guId, string _sGroupName);
        void ClearGroupParameterGroupType();
        void ClearGroupParameterName();
        #endregion

        #region Single device parameter
        /// <summary>
        /// The single-device Add methods take no index and follow the order of the DbConst IDs
        /// 90101 to 90106. Each has its own Clear method.
        /// </summary>
        void AddSingleDeviceParameterShortAddress(byte _bShortAddress);
        void AddSingleDeviceParameterDaliDeviceType(EnumDaliDeviceType _eDaliDeviceType);
        void AddSingleDeviceParameterDaliSubType(byte _bDaliSubType);
        void AddSingleDeviceParameterName(Guid _guId, string _sName);
        void AddSingleDeviceParameterAssignmentState(EnumDaliDeviceState _eAssignmentState);
        void AddSingleDeviceParameterCommissiongState(EnumDaliDeviceCommissioningState _eCommissioningState);
        void ClearSingleDeviceParameterShortAddress();
        void ClearSingleDeviceParameterDaliDeviceType();
        void ClearSingleDeviceParameterDaliSubType();
        void ClearSingleDeviceParameterName();
        void ClearSingleDeviceParameterAssignmentState();
        void ClearSingleDeviceParameterCommissiongState();
        #endregion

        #region Real device parameter

        /// <summary>
        /// The real-device Add methods take an explicit int index, unlike the single-device ones. A
        /// single ClearRealDeviceParameterList call takes the parameter ID of the list to clear.
        /// </summary>
        void AddRealDeviceParameterShortAddress(int _nIndex, byte _bShortAddress);
        void AddRealDeviceParameterDaliDeviceType(int _nIndex, EnumDaliDeviceType _eDaliDeviceType);
        void AddRealDeviceParameterDaliSubType(int _nIndex, byte _bDaliSubType);
        void AddRealDeviceParameterName(int _nIndex, Guid _guId, string _sName);
        /// <summary>
        /// The long address is passed as UInt64, while the DbConst commissioning table reserves
        /// three bytes per long address, so values above 0xFFFFFF do not fit that table.
        /// </summary>
        void AddRealDeviceParameterLongAddress(int _nIndex, UInt64 _ullLongAddress);
        void AddRealDeviceParameterCommissiongState(int _nIndex, EnumDaliDeviceCommissioningState _eCommissioningState);
        void AddRealDeviceParameterAssignedName(int _nIndex, Guid _guIdAssignedName, string _sNameAssigned);
        void AddRealDeviceParameterAssignedShortAddress(int _nIndex, byte _bAssignedShortAddress);
        void ClearRealDeviceParameterList(uint _nParameterId);
        #endregion

        /// <summary>
        /// Takes one byte array per DALI system with a shared group count. DbConst sizes the
        /// group-assignment parameter at 256 bytes.
        /// </summary>
        void AddGroupAssignmentTables(int _nNumberOfGroups, byte[] _daliSystem1Assignments, byte[] _daliSystem2Assignments);
    }
}
