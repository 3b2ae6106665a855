/*
 * Reads and writes typed parameter values of one KNX device model. Each parameter is found by a
 * numeric id parsed from its parameter reference tag. Every public accessor takes an id and an
 * optional module instance and resolves it through one retrying lookup: the device's active refs
 * when there is no module, otherwise only that module's refs. It then calls a private overload of
 * the same name, which checks the parameter type before converting and reading or writing Value.
 * Getters return null and setters return false when the lookup or the type check fails. The device
 * and logger set in the constructor are the only state the class holds.
 */
using Dratalix.CS.Base.Pattern;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Product;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Dratalix.CS.DaliGwDca.Events;


namespace Dratalix.CS.DaliGwDca
{
    #region Klasse

    /// <summary>
    /// Each public accessor is paired with a private overload that takes an already resolved
    /// IParameterInstanceRef, so the retrying lookup and the type guard stay separate steps.
    /// ICanFireDebugMsgEvent contributes DebugMessageEvent.
    /// </summary>
    public class ParameterManager : DisposableBase, IParameterManager, ICanFireDebugMsgEvent
    {
        #region Attribute

        /// <summary>
        /// Receives one info message per failed lookup attempt; it is null only when the
        /// parameterless constructor was used.
        /// </summary>
        private readonly ILogger m_log;
        /// <summary>
        /// Its ActiveParameterInstanceRefs are searched for parameters addressed without a module
        /// instance; it is exposed read-only through Device.
        /// </summary>
        private readonly IDevice m_device;

        #endregion

        #region Konstruktor, Destruktor

        /// <summary>
        /// Leaves both fields null. Device-wide lookups dereference Device and failed lookups write
        /// to m_log, so only an instance from the two-argument constructor can resolve parameters.
        /// </summary>
        public ParameterManager()
        {
            m_log = null;
            m_device = null;
        }

        public ParameterManager(ILogger _log, IDevice _device)
        {
            // Both dependencies are rejected here when null, so later lookups and logging can use
            // them without further checks.
            if (_log == null)
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_log)}' must not be 'null']");

            if (_device == null)
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_device)}' must not be 'null']");

            m_log = _log;
            m_device = _device;
        }

        // Protected implementation of Dispose pattern.
        protected override void Dispose(bool _fDisposing)
        {
            // Makes repeated disposal a no-op; the class owns nothing of its own to release, so
            // the rest is left to the base class.
            if (Disposed)
                return;

            base.Dispose(_fDisposing);
        }

        #endregion

        #region Allgemeine Methoden & Funktionen

        /// <summary>
        /// Scans the device's active refs in order and returns the first whose tag parses to the
        /// requested id, or null. Refs without a ParameterRef, and tags parsing to 0, are skipped,
        /// so a request for id 0 never finds anything. This is a single attempt;
        /// GetParameterInstanceRef adds the retries.
        /// </summary>
        private IParameterInstanceRef GetGlobalParameterInstanceRef(uint _nParaId)
        {
            IParameterInstanceRef nnpirResult = null;

            foreach (IParameterInstanceRef pir in Device.ActiveParameterInstanceRefs)
            {
                if (pir.ParameterRef == null)
                    continue;

                // A tag that is not a decimal number after the "xx" replacement makes Convert
                // throw, which ends the whole scan with that exception rather than skipping the
                // ref.
                uint nParaId = GetParaIdFromTag(pir.ParameterRef.Tag);
                if ((nParaId == 0) || (nParaId != _nParaId))
                    continue;

                nnpirResult = pir;
                break;
            }

            return nnpirResult;
        }

        public IDevice Device
        {
            get { return m_device; }
        }

        /// <summary>
        /// Builds a new list on every read instead of caching one, so each access rescans the
        /// device and returns an independent list.
        /// </summary>
        public List<IParameterInstanceRef> ActiveParameterInstanceRefsWithTag
        {
            get { return GetAllActiveParameterInstanceRefsWithTag(); }
        }

        /// <summary>
        /// Collects every active device ref whose tag yields a nonzero id, in the device's order.
        /// The result is an empty list when none qualify. There is no retry here, unlike the
        /// single-parameter lookups.
        /// </summary>
        public List<IParameterInstanceRef> GetAllActiveParameterInstanceRefsWithTag()
        {
            List<IParameterInstanceRef> liResult = new List<IParameterInstanceRef>();

            foreach (IParameterInstanceRef pir in Device.ActiveParameterInstanceRefs)
            {
                if (pir.ParameterRef == null)
                    continue;

                uint nParaId = GetParaIdFromTag(pir.ParameterRef.Tag);
                if (nParaId == 0)
                    continue;

                liResult.Add(pir);
            }

            return liResult;
        }

        /// <summary>
        /// Returns the id of the first active ref in the module whose tag yields a nonzero id. It
        /// returns 0 when the module has no refs or none with a usable tag. There is no retry here.
        /// </summary>
        public uint GetParaIdOfFirstModuleParameterInstanceRefWithValidParaId(IModuleInstance _moduleInstance)
        {
            uint nResult = 0;

            foreach (IParameterInstanceRef pir in _moduleInstance.ActiveParameterInstanceRefs)
            {
                if (pir.ParameterRef == null)
                    continue;

                // The result is overwritten on each pass and tested afterwards, so if only zero-id
                // refs follow, the loop ends with 0, the "not found" value.
                nResult = GetParaIdFromTag(pir.ParameterRef.Tag);
                if (nResult == 0)
                    continue;

                break;
            }

            return nResult;
        }

        /// <summary>
        /// Module counterpart of GetGlobalParameterInstanceRef. It applies the same matching rules,
        /// first hit and id 0 never matching, to the given module instance's active refs.
        /// </summary>
        private IParameterInstanceRef GetModuleParameterInstanceRef(uint _nParaId, IModuleInstance _moduleInstance)
        {
            IParameterInstanceRef nnpirResult = null;

            foreach (IParameterInstanceRef pir in _moduleInstance.ActiveParameterInstanceRefs)
            {
                if (pir.ParameterRef == null)
                    continue;

                uint nParaId = GetParaIdFromTag(pir.ParameterRef.Tag);
                if ((nParaId == 0) || (nParaId != _nParaId))
                    continue;

                nnpirResult = pir;
                break;
            }

            return nnpirResult;
        }

        /// <summary>
        /// Each "xx" placeholder becomes "00" before the decimal parse: "12xx5" becomes "12005",
        /// which gives 12005. Null or empty returns 0, which every caller treats as "no id". Text
        /// that is not a decimal number makes Convert throw FormatException, and a number above
        /// uint range makes it throw OverflowException.
        /// </summary>
        public static uint GetParaIdFromTag(string _sTag)
        {
            if (string.IsNullOrEmpty(_sTag))
                return 0;

            return Convert.ToUInt32(_sTag.Replace("xx", "00"));
        }

        /// <summary>
        /// Central lookup behind every public accessor. Without a module it searches device-wide
        /// refs; with one, only that module's refs, never both. Returns null after three misses.
        /// </summary>
        private IParameterInstanceRef GetParameterInstanceRef(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef nnpirResult = null;

            // Three attempts with a 500 ms pause after each miss. The pause also follows the third
            // miss, so a missing parameter writes three log entries and blocks the calling thread
            // for about 1.5 s.
            uint nGet = 3;
            int nSleepTime = 500; // msec
            // The loop stops as soon as a ref is found; nCount runs from 1 to 3 and appears in the
            // log message.
            for (uint nCount = 1; ((nnpirResult == null) && (nCount <= nGet)); nCount++)
            {
                string sMsg = "Couldn't get ParameterInstanceRef! Try get counter: {0}; Param id: {1}";

                if (_moduleInstance == null)
                {
                    // For normal or combined devices global-RAM-parameters...
                    nnpirResult = GetGlobalParameterInstanceRef(_nParaId);
                    // The logged message carries the attempt number and the requested id.
                    if (nnpirResult == null)
                        LogInfoMsg(sMsg, nCount, _nParaId);
                }
                else
                {
                    // For combined devices module-RAM-parameters...
                    nnpirResult = GetModuleParameterInstanceRef(_nParaId, _moduleInstance);
                    // The module variant appends the module id as a third format argument.
                    if (nnpirResult == null)
                        LogInfoMsg(sMsg + "; Module id: {2}", nCount, _nParaId, _moduleInstance.ModuleId);
                }

                // Pauses only after a miss; a hit on any attempt returns without waiting.
                if (nnpirResult == null)
                    System.Threading.Thread.Sleep(nSleepTime);
            }

            return nnpirResult;
        }

        /// <summary>
        /// True only for a color type in the requested color space. A null type or any other type
        /// kind fails the "is" test and gives false.
        /// </summary>
        private bool CheckParameterTypeColor(IParameterType _parameterType, ColorSpace _eColorSpace)
        {
            bool fResult = false;

            if (_parameterType is IParameterTypeColor)
                if ((_parameterType as IParameterTypeColor).Space == _eColorSpace)
                    fResult = true;

            return fResult;
        }

        /// <summary>
        /// True only for a float type with exactly the requested encoding; any other type kind
        /// gives false.
        /// </summary>
        private bool CheckParameterTypeFloat(IParameterType _parameterType, ParameterTypeFloatEncoding _eEncoding)
        {
            bool fResult = false;

            if (_parameterType is IParameterTypeFloat)
                if ((_parameterType as IParameterTypeFloat).Encoding == _eEncoding)
                    fResult = true;

            return fResult;
        }

        private bool CheckParameterTypeNone(IParameterType _parameterType)
        {
            bool fResult = false;

            if (_parameterType is IParameterTypeNone)
                fResult = true;

            return fResult;
        }

        /// <summary>
        /// The signedness must match exactly, but the size only has to be at most the requested
        /// width. A 4-bit unsigned type passes the 8-bit check, and an 8-bit type also passes the
        /// 16-bit and 32-bit checks.
        /// </summary>
        private bool CheckParameterTypeNumber(IParameterType _parameterType, NumberTypes _eNumberType, long _lSizeInBit)
        {
            bool fResult = false;

            if (_parameterType is IParameterTypeNumber)
            {
                IParameterTypeNumber numberType = _parameterType as IParameterTypeNumber;
                if ((numberType.NumberType == _eNumberType) && (numberType.SizeInBit <= _lSizeInBit))
                    fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// The base type must match and the size must be at most _lSizeInBit. When expected
        /// enumerations are given, only the counts are compared, not the entries: a three-entry
        /// type matches any three-entry expectation. Without expectations, every fitting
        /// restriction passes. The callers in this class always pass BaseTypes.Value and no
        /// enumerations.
        /// </summary>
        private bool CheckParameterTypeRestriction(
            IParameterType _parameterType, BaseTypes _eBaseType, long _lSizeInBit, ITypeRestrictionEnumerationCollection _expectedEnumerations = null)
        {
            bool fResult = false;

            if (_parameterType is IParameterTypeRestriction)
            {
                IParameterTypeRestriction restrictionType = _parameterType as IParameterTypeRestriction;

                if ((restrictionType.BaseType == _eBaseType) && (restrictionType.SizeInBit <= _lSizeInBit))
                {
                    if (_expectedEnumerations != null)
                    {
                        if (restrictionType.Enumerations.Count() == _expectedEnumerations.Count())
                            fResult = true;
                    }
                    else
                        fResult = true;
                }
            }

            return fResult;
        }

        /// <summary>
        /// Any text type passes, whatever its size; GetParameterValueTextSizeInByte reports the
        /// size separately.
        /// </summary>
        private bool CheckParameterTypeText(IParameterType _parameterType)
        {
            bool fResult = false;

            if (_parameterType is IParameterTypeText)
                fResult = true;

            return fResult;
        }

        /// <summary>
        /// A null size accepts any raw type. Otherwise MaxSize must equal the given size exactly: a
        /// 4-byte value against MaxSize 4 passes, a 3-byte one does not.
        /// </summary>
        private bool CheckParameterTypeRaw(IParameterType _parameterType, uint? _nnMaxSize)
        {
            bool fResult = false;

            if (_parameterType is IParameterTypeRaw)
            {
                IParameterTypeRaw rawType = _parameterType as IParameterTypeRaw;
                if (_nnMaxSize != null)
                {
                    if (rawType.MaxSize == _nnMaxSize)
                        fResult = true;
                }
                else
                    fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// Unlike the number check, the size must be exactly equal. Every caller asks for 32 bits,
        /// so a time parameter of any other width is rejected.
        /// </summary>
        private bool CheckParameterTypeTime(IParameterType _parameterType, TimeUnits _eTimeUnit, long _lSizeInBit)
        {
            bool fResult = false;

            if (_parameterType is IParameterTypeTime)
            {
                IParameterTypeTime timeType = _parameterType as IParameterTypeTime;
                if ((timeType.TimeUnit == _eTimeUnit) && (timeType.SizeInBit == _lSizeInBit))
                    fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// Goes through the retrying lookup, so a missing parameter returns false only after about
        /// 1.5 s.
        /// </summary>
        public bool ParameterExists(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            return (GetParameterInstanceRef(_nParaId, _moduleInstance) != null);
        }

        /// <summary>
        /// Copies the reference's DefaultValue into Value without any type check; returns false
        /// only for a null ref.
        /// </summary>
        private bool SetParameterDefaultValue(IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if (_pir != null)
            {
                _pir.Value = _pir.ParameterRef.DefaultValue;
                fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// False when the lookup fails after its retries. Otherwise the default is restored
        /// whatever the parameter's type.
        /// </summary>
        public bool SetParameterDefaultValue(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterDefaultValue(pir);
        }

        /// <summary>
        /// Unpacks a packed color. On a little-endian machine bytes[0] is the lowest byte, so
        /// 0xFF112233 gives bytes [0x33, 0x22, 0x11, 0xFF], and the color is R 0x11, G 0x22, B
        /// 0x33. The top byte is ignored, and FromRgb sets alpha to 255. A null input gives null.
        /// </summary>
        private Color? ConvertRawValueToColor(uint? _nnRawValue)
        {
            Color? ccolorResult = null;

            if (_nnRawValue != null)
            {
                byte[] bytes = BitConverter.GetBytes((uint)(_nnRawValue)); // AARRGGBB

                byte R = bytes.ElementAt(2);
                byte G = bytes.ElementAt(1);
                byte B = bytes.ElementAt(0);

                ccolorResult = Color.FromRgb(R, G, B);
            }

            return ccolorResult;
        }

        /// <summary>
        /// Inverse packing. The bytes B, G, R, A read as a little-endian uint give 0xAARRGGBB, so R
        /// 0x11, G 0x22, B 0x33, A 0xFF becomes 0xFF112233. Alpha is stored, although
        /// ConvertRawValueToColor drops it when reading back.
        /// </summary>
        private uint ConvertColorToRawValue(Color _clValue)
        {
            byte A = _clValue.A;
            byte R = _clValue.R;
            byte G = _clValue.G;
            byte B = _clValue.B;

            return BitConverter.ToUInt32(new byte[] { B, G, R, A }, 0); // AARRGGBB
        }

        private ColorHSV ConvertRawValueToColorHSV(uint? _nnRawValue)
        {
            var colorHSV = new ColorHSV();
            throw new NotImplementedException(new System.Diagnostics.StackFrame().GetMethod().Name);
        }

        private uint ConvertColorHSVToRawValue(ColorHSV _colorValue)
        {
            throw new NotImplementedException(new System.Diagnostics.StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Value is converted to uint and wrapped in a nullable, so a matching RGB color type
        /// always yields a color. The result is null only for a null ref or a type that is not an
        /// RGB color.
        /// </summary>
        private Color? GetParameterValueColorRGB(IParameterInstanceRef _pir)
        {
            Color? ccolorResult = null;

            if ((_pir != null) && CheckParameterTypeColor(_pir.ParameterRef.Parameter.ParameterType, ColorSpace.RGB))
            {
                uint? nnRawValue = Convert.ToUInt32(_pir.Value);
                ccolorResult = ConvertRawValueToColor(nnRawValue);
            }

            return ccolorResult;
        }

        /// <summary>
        /// Null when the lookup misses after retries or the parameter is not an RGB color type.
        /// </summary>
        public Color? GetParameterValueColorRGB(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueColorRGB(pir);
        }

        /// <summary>
        /// Stores the packed uint. When the type does not match, it returns false and leaves Value
        /// untouched.
        /// </summary>
        private bool SetParameterValueColorRGB(Color _clValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeColor(_pir.ParameterRef.Parameter.ParameterType, ColorSpace.RGB))
            {
                _pir.Value = ConvertColorToRawValue(_clValue);
                fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// False on a lookup miss or a type mismatch; true once the packed color has been written.
        /// </summary>
        public bool SetParameterValueColorRGB(Color _clValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueColorRGB(_clValue, pir);
        }

        /// <summary>
        /// Reads only when the parameter is a color type in HSV space; otherwise the result stays
        /// null.
        /// </summary>
        private ColorHSV GetParameterValueColorHSV(IParameterInstanceRef _pir)
        {
            ColorHSV cresult = null;

            if ((_pir != null) && CheckParameterTypeColor(_pir.ParameterRef.Parameter.ParameterType, ColorSpace.HSV))
            {
                uint? nnRawValue = Convert.ToUInt32(_pir.Value);
                cresult = ConvertRawValueToColorHSV(nnRawValue);
            }

            return cresult;
        }

        public ColorHSV GetParameterValueColorHSV(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueColorHSV(pir);
        }

        /// <summary>
        /// Writes only when the parameter is a color type in HSV space; otherwise returns false
        /// without touching Value.
        /// </summary>
        private bool SetParameterValueColorHSV(ColorHSV _colorValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeColor(_pir.ParameterRef.Parameter.ParameterType, ColorSpace.HSV))
            {
                _pir.Value = ConvertColorHSVToRawValue(_colorValue);
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueColorHSV(ColorHSV _colorValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueColorHSV(_colorValue, pir);
        }

        /// <summary>
        /// Requires IEEE 754 single encoding; Convert.ToSingle then converts whatever boxed value
        /// Value holds.
        /// </summary>
        private float? GetParameterValueFloatSingle(IParameterInstanceRef _pir)
        {
            float? nnResult = null;

            if ((_pir != null) && CheckParameterTypeFloat(_pir.ParameterRef.Parameter.ParameterType, ParameterTypeFloatEncoding.IEEE_754_Single))
                nnResult = Convert.ToSingle(_pir.Value);

            return nnResult;
        }

        public float? GetParameterValueFloatSingle(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueFloatSingle(pir);
        }

        /// <summary>
        /// Stores the float boxed as is, with no rounding or encoding step.
        /// </summary>
        private bool SetParameterValueFloatSingle(float _fltValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeFloat(_pir.ParameterRef.Parameter.ParameterType, ParameterTypeFloatEncoding.IEEE_754_Single))
            {
                _pir.Value = _fltValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueFloatSingle(float _fltValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueFloatSingle(_fltValue, pir);
        }

        private double? GetParameterValueFloatDouble(IParameterInstanceRef _pir)
        {
            double? nnResult = null;

            if ((_pir != null) && CheckParameterTypeFloat(_pir.ParameterRef.Parameter.ParameterType, ParameterTypeFloatEncoding.IEEE_754_Double))
                nnResult = Convert.ToDouble(_pir.Value);

            return nnResult;
        }

        public double? GetParameterValueFloatDouble(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueFloatDouble(pir);
        }

        /// <summary>
        /// Stores the double boxed as is once the encoding check passes.
        /// </summary>
        private bool SetParameterValueFloatDouble(double _dValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeFloat(_pir.ParameterRef.Parameter.ParameterType, ParameterTypeFloatEncoding.IEEE_754_Double))
            {
                _pir.Value = _dValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueFloatDouble(double _dValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueFloatDouble(_dValue, pir);
        }

        private float? GetParameterValueFloatDPT9(IParameterInstanceRef _pir)
        {
            float? nnResult = null;

            if ((_pir != null) && CheckParameterTypeFloat(_pir.ParameterRef.Parameter.ParameterType, ParameterTypeFloatEncoding.DPT_9))
            {
                // (vorzeichen bit)eeemm mmmm mmmm mmmm
                // 1 bit sign
                // 4 bits exponent
                // 11 bits mantissa

                ushort? nnRawValue = Convert.ToUInt16(_pir.Value);
                // Value is first converted to a 16-bit unsigned number, which throws
                // OverflowException outside 0 to 65535, and then decoded by FloatDPT9.DPT9ToFloat.
                nnResult = FloatDPT9.DPT9ToFloat((ushort)nnRawValue);
            }

            return nnResult;
        }

        public float? GetParameterValueFloatDPT9(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueFloatDPT9(pir);
        }

        /// <summary>
        /// Encodes through FloatDPT9.FloatToDPT9 before storing, so Value holds the encoded form,
        /// not the float.
        /// </summary>
        private bool SetParameterValueFloatDPT9(float _fltValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeFloat(_pir.ParameterRef.Parameter.ParameterType, ParameterTypeFloatEncoding.DPT_9))
            {
                _pir.Value = FloatDPT9.FloatToDPT9(_fltValue);
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueFloatDPT9(float _fltValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueFloatDPT9(_fltValue, pir);
        }

        /// <summary>
        /// Convert.ToByte throws OverflowException above 255. The size check admits only unsigned
        /// types of 8 bits or fewer.
        /// </summary>
        private byte? GetParameterValueUInt08(IParameterInstanceRef _pir)
        {
            byte? nnResult = null;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.UnsignedInt, 8))
                nnResult = Convert.ToByte(_pir.Value);

            return nnResult;
        }

        public byte? GetParameterValueUInt08(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueUInt08(pir);
        }

        /// <summary>
        /// Reads the current value first and assigns only when it differs. Either way it returns
        /// true, so true means "the type fits and the value now equals _bValue", not "something
        /// changed".
        /// </summary>
        private bool SetParameterValueUInt08(byte _bValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.UnsignedInt, 8))
            {
                if (GetParameterValueUInt08(_pir) != _bValue)
                    _pir.Value = _bValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueUInt08(byte _bValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueUInt08(_bValue, pir);
        }

        /// <summary>
        /// Signed 8-bit read; Convert.ToSByte throws OverflowException outside -128 to 127.
        /// </summary>
        private sbyte? GetParameterValueInt08(IParameterInstanceRef _pir)
        {
            sbyte? nnResult = null;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.SignedInt, 8))
                nnResult = Convert.ToSByte(_pir.Value);

            return nnResult;
        }

        public sbyte? GetParameterValueInt08(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueInt08(pir);
        }

        /// <summary>
        /// Unlike the unsigned 8-bit setter, this assigns unconditionally, even when the value is
        /// already equal.
        /// </summary>
        private bool SetParameterValueInt08(sbyte _sbValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.SignedInt, 8))
            {
                _pir.Value = _sbValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueInt08(sbyte _sbValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueInt08(_sbValue, pir);
        }

        /// <summary>
        /// Unsigned 16-bit read; unsigned types of 16 bits or fewer qualify.
        /// </summary>
        private ushort? GetParameterValueUInt16(IParameterInstanceRef _pir)
        {
            ushort? nnResult = null;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.UnsignedInt, 16))
                nnResult = Convert.ToUInt16(_pir.Value);

            return nnResult;
        }

        public ushort? GetParameterValueUInt16(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueUInt16(pir);
        }

        /// <summary>
        /// Stores the ushort boxed as is once the number type check passes.
        /// </summary>
        private bool SetParameterValueUInt16(ushort _wValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.UnsignedInt, 16))
            {
                _pir.Value = _wValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueUInt16(ushort _wValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueUInt16(_wValue, pir);
        }

        /// <summary>
        /// Signed 16-bit read; signed types of 16 bits or fewer qualify.
        /// </summary>
        private short? GetParameterValueInt16(IParameterInstanceRef _pir)
        {
            short? nnResult = null;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.SignedInt, 16))
                nnResult = Convert.ToInt16(_pir.Value);

            return nnResult;
        }

        public short? GetParameterValueInt16(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueInt16(pir);
        }

        private bool SetParameterValueInt16(short _shValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.SignedInt, 16))
            {
                _pir.Value = _shValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueInt16(short _shValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueInt16(_shValue, pir);
        }

        /// <summary>
        /// Unsigned 32-bit read; any unsigned number type up to 32 bits qualifies, including 8-bit
        /// and 16-bit ones.
        /// </summary>
        private uint? GetParameterValueUInt32(IParameterInstanceRef _pir)
        {
            uint? nnResult = null;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.UnsignedInt, 32))
                nnResult = Convert.ToUInt32(_pir.Value);

            return nnResult;
        }

        public uint? GetParameterValueUInt32(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueUInt32(pir);
        }

        private bool SetParameterValueUInt32(uint _nValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.UnsignedInt, 32))
            {
                _pir.Value = _nValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueUInt32(uint _nValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueUInt32(_nValue, pir);
        }

        /// <summary>
        /// Signed 32-bit read; any signed number type up to 32 bits qualifies.
        /// </summary>
        private int? GetParameterValueInt32(IParameterInstanceRef _pir)
        {
            int? nnResult = null;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.SignedInt, 32))
                nnResult = Convert.ToInt32(_pir.Value);

            return nnResult;
        }

        public int? GetParameterValueInt32(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueInt32(pir);
        }

        private bool SetParameterValueInt32(int _nValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeNumber(_pir.ParameterRef.Parameter.ParameterType, NumberTypes.SignedInt, 32))
            {
                _pir.Value = _nValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueInt32(int _nValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueInt32(_nValue, pir);
        }

        /// <summary>
        /// Reads a restriction-typed value whose base type is Value as a uint. With the default
        /// 32-bit limit, any such restriction up to 32 bits passes; a smaller _lSizeInBit rejects
        /// wider types.
        /// </summary>
        private uint? GetParameterValueRestriction(IParameterInstanceRef _pir, long _lSizeInBit)
        {
            uint? nnResult = null;

            if ((_pir != null) && CheckParameterTypeRestriction(_pir.ParameterRef.Parameter.ParameterType, BaseTypes.Value, _lSizeInBit))
                nnResult = Convert.ToUInt32(_pir.Value);

            return nnResult;
        }

        public uint? GetParameterValueRestriction(uint _nParaId, IModuleInstance _moduleInstance = null, long _lSizeInBit = 32)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueRestriction(pir, _lSizeInBit);
        }

        private bool SetParameterValueRestriction(uint _nValue, IParameterInstanceRef _pir, long _lSizeInBit)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeRestriction(_pir.ParameterRef.Parameter.ParameterType, BaseTypes.Value, _lSizeInBit))
            {
                _pir.Value = _nValue;
                fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// The same size limit applies as in the getter; _nValue is stored without checking it
        /// against the restriction's entries.
        /// </summary>
        public bool SetParameterValueRestriction(uint _nValue, uint _nParaId, IModuleInstance _moduleInstance = null, long _lSizeInBit = 32)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueRestriction(_nValue, pir, _lSizeInBit);
        }

        /// <summary>
        /// Converts Value with Convert.ToString; null when the ref is null or the type is not text.
        /// </summary>
        private string GetParameterValueText(IParameterInstanceRef _pir)
        {
            string sResult = null;

            if ((_pir != null) && CheckParameterTypeText(_pir.ParameterRef.Parameter.ParameterType))
                sResult = Convert.ToString(_pir.Value);

            return sResult;
        }

        public string GetParameterValueText(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueText(pir);
        }

        /// <summary>
        /// Integer division truncates: 80 bits gives 10 bytes, and 84 bits also gives 10. Returns 0
        /// when the lookup misses or the type is not text. This path checks ParameterRef and
        /// Parameter for null itself.
        /// </summary>
        public long GetParameterValueTextSizeInByte(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            long lSizeInByte = 0;

            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if ((pir != null) && (pir.ParameterRef != null) && (pir.ParameterRef.Parameter != null)
                && (pir.ParameterRef.Parameter.ParameterType is IParameterTypeText))
                lSizeInByte = (pir.ParameterRef.Parameter.ParameterType as IParameterTypeText).SizeInBit / 8;

            return lSizeInByte;
        }

        private bool SetParameterValueText(string _sValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeText(_pir.ParameterRef.Parameter.ParameterType))
            {
                // Assigns only when the stored string differs from _sValue; the result is true in
                // both cases.
                if (((string)_pir.Value) != _sValue)
                    _pir.Value = _sValue;
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueText(string _sValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueText(_sValue, pir);
        }

        /// <summary>
        /// Returns Value only when it actually holds a byte[]; any other stored object gives null
        /// even for a raw type. A raw type of any MaxSize passes here.
        /// </summary>
        private byte[] GetParameterValueRaw(uint _nExpectedSize, IParameterInstanceRef _pir)
        {
            byte[] baResult = null;

            if (_pir != null)
            {
                if (CheckParameterTypeRaw(_pir.ParameterRef.Parameter.ParameterType, null))
                {
                    baResult = _pir.Value as byte[];
                }
            }

            return baResult;
        }

        public byte[] GetParameterValueRaw(uint _nExpectedSize, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueRaw(_nExpectedSize, pir);
        }

        private bool SetParameterValueRaw(byte[] _baValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if (_pir != null)
            {
                // The array length is passed as the expected size, so the array must be exactly
                // MaxSize bytes long for the write to happen.
                uint? nRawSize = (uint)_baValue.Length;
                if (CheckParameterTypeRaw(_pir.ParameterRef.Parameter.ParameterType, nRawSize))
                {
                    _pir.Value = _baValue;
                    fResult = true;
                }
            }

            return fResult;
        }

        public bool SetParameterValueRaw(byte[] _baValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueRaw(_baValue, pir);
        }

        private TimeSpan? GetParameterValueHours(IParameterInstanceRef _pir)
        {
            TimeSpan? nntsResult = null;

            if ((_pir != null) && CheckParameterTypeTime(_pir.ParameterRef.Parameter.ParameterType, TimeUnits.Hours, 32))
            {
                // The "as int?" cast succeeds only for a boxed int. Any other boxed type, such as
                // a long, makes the result null rather than converting. Example: 5 gives a
                // TimeSpan of 5 hours.
                int? nnValue = _pir.Value as int?;
                nntsResult = (nnValue != null) ? new TimeSpan(0, (int)nnValue, 0, 0) : (TimeSpan?)null;
            }

            return nntsResult;
        }

        public TimeSpan? GetParameterValueHours(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueHours(pir);
        }

        private bool SetParameterValueHours(TimeSpan _tsValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeTime(_pir.ParameterRef.Parameter.ParameterType, TimeUnits.Hours, 32))
            {
                // Convert.ToInt32 on a double rounds to the nearest integer, with ties going to
                // the even number: 90 minutes is 1.5 h and stores 2, while 150 minutes is 2.5 h
                // and stores 2. Durations beyond int range throw OverflowException.
                _pir.Value = Convert.ToInt32(_tsValue.TotalHours);
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueHours(TimeSpan _tsValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueHours(_tsValue, pir);
        }

        private TimeSpan? GetParameterValueMinutes(IParameterInstanceRef _pir)
        {
            TimeSpan? nntsResult = null;

            if ((_pir != null) && CheckParameterTypeTime(_pir.ParameterRef.Parameter.ParameterType, TimeUnits.Minutes, 32))
            {
                // The same boxed-int rule applies; 90 gives a TimeSpan of 1 h 30 min.
                int? nnValue = _pir.Value as int?;
                nntsResult = (nnValue != null) ? new TimeSpan(0, 0, (int)nnValue, 0) : (TimeSpan?)null;
            }

            return nntsResult;
        }

        public TimeSpan? GetParameterValueMinutes(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueMinutes(pir);
        }

        private bool SetParameterValueMinutes(TimeSpan _tsValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeTime(_pir.ParameterRef.Parameter.ParameterType, TimeUnits.Minutes, 32))
            {
                // Whole minutes after rounding: 90 s is 1.5 min and stores 2, while 150 s is 2.5
                // min and stores 2.
                _pir.Value = Convert.ToInt32(_tsValue.TotalMinutes);
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueMinutes(TimeSpan _tsValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueMinutes(_tsValue, pir);
        }

        private TimeSpan? GetParameterValueSeconds(IParameterInstanceRef _pir)
        {
            TimeSpan? nntsResult = null;

            if ((_pir != null) && CheckParameterTypeTime(_pir.ParameterRef.Parameter.ParameterType, TimeUnits.Seconds, 32))
            {
                // The same boxed-int rule applies; 3600 gives one hour.
                int? nnValue = _pir.Value as int?;
                nntsResult = (nnValue != null) ? new TimeSpan(0, 0, 0, (int)nnValue) : (TimeSpan?)null;
            }

            return nntsResult;
        }

        public TimeSpan? GetParameterValueSeconds(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueSeconds(pir);
        }

        private bool SetParameterValueSeconds(TimeSpan _tsValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeTime(_pir.ParameterRef.Parameter.ParameterType, TimeUnits.Seconds, 32))
            {
                // Whole seconds after rounding: 1500 ms is 1.5 s and stores 2, while 2500 ms is
                // 2.5 s and stores 2.
                _pir.Value = Convert.ToInt32(_tsValue.TotalSeconds);
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueSeconds(TimeSpan _tsValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueSeconds(_tsValue, pir);
        }

        private TimeSpan? GetParameterValueMilliSeconds(IParameterInstanceRef _pir)
        {
            TimeSpan? nntsResult = null;

            if ((_pir != null) && CheckParameterTypeTime(_pir.ParameterRef.Parameter.ParameterType, TimeUnits.Milliseconds, 32))
            {
                int? nnValue = _pir.Value as int?;
                // Milliseconds map directly: 1500 gives 1.5 seconds.
                nntsResult = (nnValue != null) ? new TimeSpan(0, 0, 0, 0, (int)nnValue) : (TimeSpan?)null;
            }

            return nntsResult;
        }

        public TimeSpan? GetParameterValueMilliSeconds(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return null;
            return GetParameterValueMilliSeconds(pir);
        }

        private bool SetParameterValueMilliSeconds(TimeSpan _tsValue, IParameterInstanceRef _pir)
        {
            bool fResult = false;

            if ((_pir != null) && CheckParameterTypeTime(_pir.ParameterRef.Parameter.ParameterType, TimeUnits.Milliseconds, 32))
            {
                // Sub-millisecond ticks are rounded the same way: 0.5 ms stores 0, and 1.5 ms
                // stores 2.
                _pir.Value = Convert.ToInt32(_tsValue.TotalMilliseconds);
                fResult = true;
            }

            return fResult;
        }

        public bool SetParameterValueMilliSeconds(TimeSpan _tsValue, uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            IParameterInstanceRef pir = GetParameterInstanceRef(_nParaId, _moduleInstance);
            if (pir == null)
                return false;
            return SetParameterValueMilliSeconds(_tsValue, pir);
        }

        #endregion

        #region ICanFireDebugMsgEvent Members

        /// <summary>
        /// Raised only through FireDebugMessageEvent, with this manager as the sender.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        /// <summary>
        /// The null-conditional call makes firing a no-op when there are no subscribers.
        /// </summary>
        protected void FireDebugMessageEvent(DebugMessageEventArgs e) => DebugMessageEvent?.Invoke(this, e);

        /// <summary>
        /// Writes each failed lookup attempt to the logger at info level, then passes the same
        /// format and arguments to ShowDebugMsg.
        /// </summary>
        private void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            m_log.Info(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        #endregion
    }

    #endregion
}
