/*
 * Typed read and write access to the parameters of one IDevice, each addressed by a numeric
 * parameter id and, optionally, a module instance. Getters and setters come in pairs per value
 * type (colour, float, time, signed and unsigned integer, restriction, text, raw bytes). Most
 * getters return a nullable value, and every setter returns a bool, so callers must check both
 * outcomes. The manager is disposable and reports debug messages through ICanFireDebugMsgEvent.
 */
using System;
using System.Windows.Media;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
  public interface IParameterManager : IDisposable, ICanFireDebugMsgEvent
  {

    IDevice Device { get; }

    /// <summary>
    /// A List of parameter instance references exposed as a property rather than computed per call.
    /// </summary>
    System.Collections.Generic.List<IParameterInstanceRef> ActiveParameterInstanceRefsWithTag { get; }

    /// <summary>
    /// Checks for a parameter by id; the module instance defaults to null here and in every value
    /// accessor below.
    /// </summary>
    bool ParameterExists(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    /// <summary>
    /// Unlike the other members, the module instance here has no default and must be passed.
    /// </summary>
    uint GetParaIdOfFirstModuleParameterInstanceRefWithValidParaId(IModuleInstance _moduleInstance);


    /// <summary>
    /// HSV colour pair; the getter returns ColorHSV, not a nullable type like the RGB getter.
    /// </summary>
    ColorHSV GetParameterValueColorHSV(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueColorHSV(ColorHSV _clValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    /// <summary>
    /// RGB colour pair using System.Windows.Media.Color; the getter returns null where it gives no
    /// colour.
    /// </summary>
    Color? GetParameterValueColorRGB(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueColorRGB(Color _clValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    /// <summary>
    /// Double-precision pair; the DPT9 and Single pairs below share the names of the three
    /// ParameterTypeFloatEncoding members.
    /// </summary>
    Double? GetParameterValueFloatDouble(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueFloatDouble(Double _dValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    float? GetParameterValueFloatDPT9(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueFloatDPT9(float _fltValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    Single? GetParameterValueFloatSingle(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueFloatSingle(Single _fltValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    /// <summary>
    /// Hours, MilliSeconds, Minutes and Seconds pairs all exchange a TimeSpan, so the unit is
    /// chosen only by the method called.
    /// </summary>
    TimeSpan? GetParameterValueHours(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueHours(TimeSpan _tsValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    /// <summary>
    /// Signed integer pairs at 8, 16 and 32 bits, using SByte, Int16 and Int32.
    /// </summary>
    SByte? GetParameterValueInt08(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueInt08(SByte _sbValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    Int16? GetParameterValueInt16(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueInt16(Int16 _shValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    Int32? GetParameterValueInt32(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueInt32(Int32 _nValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    TimeSpan? GetParameterValueMilliSeconds(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueMilliSeconds(TimeSpan _tsValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    TimeSpan? GetParameterValueMinutes(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueMinutes(TimeSpan _tsValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    TimeSpan? GetParameterValueSeconds(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueSeconds(TimeSpan _tsValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    /// <summary>
    /// Size in bits defaults to 32, the full width of the UInt32 value, in both getter and setter.
    /// </summary>
    UInt32? GetParameterValueRestriction(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null, long _lSizeInBit = 32);

    bool SetParameterValueRestriction(UInt32 _nValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null, long _lSizeInBit = 32);


    /// <summary>
    /// Text getter returns a String reference; its size in bytes comes from the separate
    /// long-valued method below.
    /// </summary>
    String GetParameterValueText(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    long GetParameterValueTextSizeInByte(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueText(String _sValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    /// <summary>
    /// The expected size comes first, ahead of the parameter id, unlike every other accessor.
    /// </summary>
    Byte[] GetParameterValueRaw(uint _nExpectedSize, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueRaw(Byte[] _baValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    /// <summary>
    /// Unsigned integer pairs at 8, 16 and 32 bits, using Byte, UInt16 and UInt32.
    /// </summary>
    Byte? GetParameterValueUInt08(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueUInt08(Byte _bValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    UInt16? GetParameterValueUInt16(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueUInt16(UInt16 _wValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);


    UInt32? GetParameterValueUInt32(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

    bool SetParameterValueUInt32(UInt32 _nValue, uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);



    /// <summary>
    /// Takes no value, only the parameter address, and returns a bool like every setter.
    /// </summary>
    bool SetParameterDefaultValue(uint _nParaId, Dratalix.Knx.Ets.Sdk.Project.IModuleInstance _moduleInstance = null);

  }
}
