/*
 * Declares typed access to the parameters of one device interface object, each addressed by a uint
 * parameter ID. Each supported type has a getter that returns the ETS SDK value object and one
 * that returns the plain value, and most scalar types also have plain setters. Array parameters
 * are written only through the reserved setters. Repeated group parameters are read either as
 * whole lists or one entry at a time by index.
 */
using Dratalix.Knx.Ets.Sdk.Database.ModuleTypes;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public interface IInterfaceObjectDeviceParameter
    {
        ushort Index { get; }
        
        /// <summary>
        /// The GetParameterTypeValue methods return ETS SDK value objects, while the
        /// GetParameterValueAs methods return plain .NET values. SetParameterValue accepts the
        /// object form.
        /// </summary>
        IParameterTypeValue GetParameterTypeValue(uint _nParameterId);
        IEnumParameterValue GetParameterTypeValueAsEnum(uint _nParameterId);
        ParameterBoolValue GetParameterTypeValueAsBool(uint _nParameterId);
        Dratalix.Knx.Ets.Sdk.Database.ModuleTypes.ParameterByteValue GetParameterTypeValueAsByte(uint _nParameterId);
        ParameterUInt16Value GetParameterTypeValueAsUint16(uint _nParameterId);
        Dratalix.Knx.Ets.Sdk.Database.ModuleTypes.ParameterUInt32Value GetParameterTypeValueAsUint32(uint _nParameterId);
        ParameterUInt64Value GetParameterTypeValueAsUint64(uint _nParameterId);
        ParameterTextValue GetParameterTypeValueAsTextValue(uint _nParameterId);
        ParameterGuidValue GetParameterTypeValueAsGuid(uint _nParameterId);

        /// <summary>
        /// Enum values come back as uint, so callers cast them to the target enum; for example,
        /// (EnumDaliSystemConfiguration)1 is DaliSystem1And2.
        /// </summary>
        uint GetParameterValueAsEnum(uint _nParameterId);
        bool GetParameterValueAsBool(uint _nParameterId);
        byte GetParameterValueAsByte(uint _nParameterId);
        ushort GetParameterValueAsUint16(uint _nParameterId);
        uint GetParameterValueAsUint32(uint _nParameterId);
        ulong GetParameterValueAsUint64(uint _nParameterId);
        byte[] GetParameterValueAsArray(uint _nParameterId);
        byte[] GetParameterValueAsClonedArray(uint _nParameterId);
        string GetParameterValueAsText(uint _nParameterId);
        /// <summary>
        /// The hash comes back as a string, so hashes are compared as text.
        /// </summary>
        string GetParameterValueAsHash(uint _nParameterId);

        void SetParameterValue(uint _nParameterId, IParameterTypeValue _typeValue);
        void SetParameterValueAsEnum(uint _nParameterId, uint _nParameterValue);
        void SetParameterValueAsBool(uint _nParameterId, bool _fParameterValue);
        void SetParameterValueAsByte(uint _nParameterId, byte _bParameterValue);
        void SetParameterValueAsUint16(uint _nParameterId, ushort _nParameterValue);
        void SetParameterValueAsUint32(uint _nParameterId, uint _nParameterValue);
        void SetParameterValueAsUint64(uint _nParameterId, ulong _lParameterValue);
        /// <summary>
        /// There is no plain setter for arrays or for the hash; arrays are written through the two
        /// SetReservedParameterValueAs methods.
        /// </summary>
        void SetParameterValueAsText(uint _nParameterId, string _sValue);

        void SetReservedParameterValueAsArray(uint _nParameterId, byte[] _value);
        void SetReservedParameterValueAsClonedArray(uint _nParameterId, byte[] _value);

        /// <summary>
        /// Returns a bool with the list as an out parameter, so callers check the bool before using
        /// the list. A single entry is fetched by its uint index instead.
        /// </summary>
        bool GetGroupParameterTypeValuesAsEnum(uint _nParameterId, out List<IEnumParameterValue> _liItemsOut);
        IEnumParameterValue GetGroupParameterTypeValueAsEnum(uint _nParameterId, uint _nIndex);

        bool GetGroupParameterTypeValuesAsByte(uint _nParameterId, out List<Dratalix.Knx.Ets.Sdk.Database.ModuleTypes.ParameterByteValue> _liItemsOut);
        Dratalix.Knx.Ets.Sdk.Database.ModuleTypes.ParameterByteValue GetGroupParameterTypeValueAsByte(uint _nParameterId, uint _nIndex);

        /// <summary>
        /// Writes a list of ushort values for one group parameter and index in one call. Among
        /// group parameters, only ushort values have a setter here.
        /// </summary>
        void SetGroupParameterValuesAsUint16(uint _nParameterId, uint _nIndex, IList<ushort> _nValues);
    }
}
