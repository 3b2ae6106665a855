/*
 * Stateless static helpers for assembly metadata, building, padding and comparing byte arrays,
 * big- and little-endian integer conversion, hex and ASCII formatting, version strings, text
 * shortening, directory, resource and clipboard access, enum and percentage conversion, and
 * single-bit manipulation. Several helpers build on each other: the integer readers pad with
 * FillUpArray or FillUpArrayFromBeginning, GetLongFromByteArray combines two GetDwordFromByteArray
 * results, each of which combines two GetWordFromByteArray results, and the hex dumps all go
 * through ConvertByteArrayToString. The only shared state is a set of private static separators
 * and formatting defaults, and nothing is cached between calls. Many methods reject null or empty
 * input with ArgumentNullException or ArgumentException, while the formatting helpers return an
 * empty string instead.
 */
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;

namespace Dratalix.CS.DaliGwDca
{
    public static class CSHelper
    {
        /// <summary>
        /// Separator between version parts, used both to strip dots from assembly versions and to
        /// join version numbers built from byte arrays.
        /// </summary>
        private static char cSEPARATOR_VERSION_DEFAULT = '.';
        /// <summary>
        /// Joins a resource path and a file name into a manifest resource name in
        /// GetXmlDocumentFromResources.
        /// </summary>
        private static char cRECOURCE_PATH_SEPARATOR_DEFAULT = '.';
        /// <summary>
        /// Characters whose presence makes IsValidHostString return false; at present only the
        /// space.
        /// </summary>
        private static readonly char[] caFORBIDDEN_CHARS_FOR_HOST = new char[] { ' ' };
        /// <summary>
        /// Characters whose presence makes IsValidUrlString return false, checked in addition to
        /// the Uri parsing.
        /// </summary>
        private static readonly char[] caFORBIDDEN_CHARS_FOR_URL = new char[] { ' ' };
        /// <summary>
        /// Line break appended after each exception message and matched as a pair in
        /// ConvertNewlinesToSingleSpaces.
        /// </summary>
        private const string sNEW_LINE = "\r\n";
        /// <summary>
        /// Default row width for hex dumps: after every 16 octets a line break replaces the
        /// separator.
        /// </summary>
        private const int nDEFAULT_NUMBER_OF_OCTETS_PER_ROW = 16;
        /// <summary>
        /// Composite format for one octet as two uppercase hex digits, e.g. 10 becomes "0A".
        /// </summary>
        private const string sDEFAULT_FORMAT_OCTET = "{0:X2}";
        private const string sDEFAULT_OCTET_SEPARATOR = " ";
        public const int nBASE_DEFAULT = 10;

        /// <summary>
        /// Reads the version of the assembly that contains this class, not that of the caller.
        /// </summary>
        public static string GetVersionFromExecutingAssembly(bool _fRemoveDots = false)
        {
            return CSHelper.GetVersionFromAssembly(Assembly.GetExecutingAssembly(), _fRemoveDots);
        }

        public static string GetVersionFromAssembly(Assembly _assembly, bool _fRemoveDots = false)
        {
            // A null assembly yields an empty string rather than an exception.
            string sVersion = string.Empty;
            if (_assembly == null)
                return sVersion;
            sVersion = _assembly.GetName().Version.ToString();
            if (_fRemoveDots)
                sVersion = sVersion.Replace(CSHelper.cSEPARATOR_VERSION_DEFAULT.ToString(), string.Empty);
            return sVersion;
        }

        public static void GetCustomAttributesFromAssembly(
            ref string _sTitle,
            ref string _sDescription,
            ref string _sCompany,
            ref string _sCopyright)
        {
            // All four outputs are reset first, so any attribute the assembly lacks comes back as
            // an empty string instead of the caller's old value.
            _sTitle = string.Empty;
            _sDescription = string.Empty;
            _sCompany = string.Empty;
            _sCopyright = string.Empty;
            foreach (Attribute customAttribute in Attribute.GetCustomAttributes(Assembly.GetExecutingAssembly()))
            {
                // Types are compared exactly, so only these four attribute types are read; if an
                // attribute occurs more than once, the last one enumerated wins.
                if (customAttribute.GetType() == typeof(AssemblyTitleAttribute))
                {
                    _sTitle = ((AssemblyTitleAttribute)customAttribute).Title;
                }
                else if (customAttribute.GetType() == typeof(AssemblyDescriptionAttribute))
                {
                    _sDescription = ((AssemblyDescriptionAttribute)customAttribute).Description;
                }
                else if (customAttribute.GetType() == typeof(AssemblyCompanyAttribute))
                {
                    _sCompany = ((AssemblyCompanyAttribute)customAttribute).Company;
                }
                else if (customAttribute.GetType() == typeof(AssemblyCopyrightAttribute))
                {
                    _sCopyright = ((AssemblyCopyrightAttribute)customAttribute).Copyright;
                }
            }
        }

        public static string GetLocationFromAssembly() => Assembly.GetExecutingAssembly().Location;

        /// <summary>
        /// Directory part of the executing assembly's file path, derived from
        /// GetLocationFromAssembly.
        /// </summary>
        public static string GetDirectoryFromAssembly() => Path.GetDirectoryName(CSHelper.GetLocationFromAssembly());

        /// <summary>
        /// Compares byte by byte. With _fUseLengthOfSecondArray the second array is matched against
        /// the tail of the first: for {1,2,3,4} and {3,4} the offset is 2 and the result is true.
        /// Without it the lengths must match exactly.
        /// </summary>
        public static bool ArraysEqual(this byte[] _ba1, byte[] _ba2, bool _fUseLengthOfSecondArray = false)
        {
            if (_ba1 == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_ba1)));
            if (_ba2 == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_ba2)));
            bool fEqual = true;
            if (!_fUseLengthOfSecondArray && _ba1.Length != _ba2.Length)
                fEqual = false;
            else if (_fUseLengthOfSecondArray && _ba1.Length < _ba2.Length)
            {
                fEqual = false;
            }
            else
            {
                int nOffset = 0;
                if (_fUseLengthOfSecondArray && _ba1.Length >= _ba2.Length)
                    nOffset = _ba1.Length - _ba2.Length;
                for (int index = 0; index < _ba2.Length; ++index)
                {
                    if (_ba1.ElementAt<byte>(nOffset + index) != _ba2.ElementAt<byte>(index))
                    {
                        fEqual = false;
                        break;
                    }
                }
            }
            return fEqual;
        }

        /// <summary>
        /// Returns a new array of exactly _nLength bytes: the data at the start, padded at the end
        /// with _bInitItem, e.g. {1,2} to length 4 with 0xFF gives {1,2,0xFF,0xFF}. The input is
        /// never modified.
        /// </summary>
        public static byte[] FillUpArray(byte[] _abData, int _nLength, byte _bInitItem = 0)
        {
            if (_abData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abData)));
            if (_nLength <= 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be '{1}']", nameof(_nLength), 0));
            // The data may not be longer than the target, because this method only pads and never
            // truncates.
            if (_abData.Length > _nLength)
                throw new ArgumentException(string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']", "_abData.Length", _nLength));
            byte[] abResult = new byte[_nLength];
            for (int index = 0; index < _nLength; ++index)
            {
                byte bItem = _bInitItem;
                if (index < _abData.Length)
                    bItem = _abData[index];
                abResult[index] = bItem;
            }
            return abResult;
        }

        /// <summary>
        /// Like FillUpArray, but right-aligns the data and pads in front: {0xAA,0xBB} to length 4
        /// gives {0,0,0xAA,0xBB}. GetLongFromSmallerByteArray relies on this to read short
        /// big-endian values.
        /// </summary>
        public static byte[] FillUpArrayFromBeginning(byte[] _abData, int _nLength, byte _bInitItem = 0)
        {
            if (_abData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abData)));
            if (_nLength <= 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be '{1}']", nameof(_nLength), 0));
            if (_abData.Length > _nLength)
                throw new ArgumentException(string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']", "_abData.Length", _nLength));
            byte[] abResult = new byte[_nLength];
            // The offset moves each data index to the end of the result; result positions below
            // the offset map to negative data indices and get the fill byte.
            int nOffset = abResult.Length - _abData.Length;
            for (int index = abResult.Length - 1; index >= 0; --index)
            {
                byte bItem = _bInitItem;
                int nIndexData = index - nOffset;
                if (nIndexData >= 0 && nIndexData < _abData.Length)
                    bItem = _abData[nIndexData];
                abResult[index] = bItem;
            }
            return abResult;
        }

        public static byte[] CreateAndInitByteArrayWithZero(int _nSizeOfByteArray) => CSHelper.CreateAndInitByteArray(_nSizeOfByteArray, 0);

        public static byte[] CreateAndInitByteArrayWith0xFF(int _nSizeOfByteArray) => CSHelper.CreateAndInitByteArray(_nSizeOfByteArray, byte.MaxValue);

        /// <summary>
        /// The size must be positive; zero or negative sizes throw instead of returning an empty
        /// array.
        /// </summary>
        public static byte[] CreateAndInitByteArray(int _nSizeOfByteArray, byte _bInitItem)
        {
            if (_nSizeOfByteArray <= 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be '{1}']", nameof(_nSizeOfByteArray), 0));
            byte[] abResult = new byte[_nSizeOfByteArray];
            CSHelper.InitByteArray(abResult, _bInitItem);
            return abResult;
        }

        /// <summary>
        /// Overwrites every element in place; an empty array is rejected rather than silently left
        /// as it is.
        /// </summary>
        public static void InitByteArray(byte[] _abToInit, byte _bInitItem)
        {
            if (_abToInit == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abToInit)));
            if (_abToInit.Length == 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be empty]", nameof(_abToInit)));
            for (int index = 0; index < _abToInit.Length; ++index)
                _abToInit[index] = _bInitItem;
        }

        /// <summary>
        /// Builds an array by repeating a pattern _nNumberOfItems times, e.g. 3 items of
        /// {0xAB,0xCD} give 6 bytes AB CD AB CD AB CD. An empty pattern produces a zero-length
        /// array, which InitByteArrayWithItems then rejects.
        /// </summary>
        public static byte[] CreateAndInitByteArrayWithItems(int _nNumberOfItems, byte[] _abInitItem)
        {
            if (_abInitItem == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abInitItem)));
            if (_nNumberOfItems <= 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be '{1}']", nameof(_nNumberOfItems), 0));
            byte[] abResult = new byte[_nNumberOfItems * _abInitItem.Length];
            CSHelper.InitByteArrayWithItems(abResult, _abInitItem);
            return abResult;
        }

        private static void InitByteArrayWithItems(byte[] _abToInit, byte[] _abInitItem)
        {
            if (_abToInit == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abToInit)));
            if (_abToInit.Length == 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be empty]", nameof(_abToInit)));
            if (_abInitItem == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abInitItem)));
            if (_abInitItem.Length == 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be empty]", nameof(_abInitItem)));
            if (_abToInit.Length < _abInitItem.Length)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", "Length", _abToInit.Length));
            int length1 = _abToInit.Length;
            int length2 = _abInitItem.Length;
            // Copies the whole pattern at each step of its length; the target length built by
            // CreateAndInitByteArrayWithItems is always an exact multiple of the pattern length.
            for (int index = 0; index < length1; index += length2)
                Array.Copy(_abInitItem, 0, _abToInit, index, length2);
        }

        /// <summary>
        /// Returns a reversed copy, e.g. {1,2,3} becomes {3,2,1}; the input array is left
        /// unchanged.
        /// </summary>
        public static byte[] Swap(byte[] _baData)
        {
            if (_baData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baData)));
            byte[] abResult = new byte[_baData.Length];
            for (int index = 0; index < _baData.Length; ++index)
                abResult[_baData.Length - 1 - index] = _baData[index];
            return abResult;
        }

        /// <summary>
        /// Row width -1 disables line breaks, a null format falls back to "{0:X2}", and a null
        /// separator appends nothing, so {0x0A,0x1B} becomes "0A1B".
        /// </summary>
        public static string ConvertByteArrayToHexString(byte[] _baArray) => CSHelper.ConvertByteArrayToString(_baArray, -1, null, null);

        /// <summary>
        /// Reads two hex characters per byte, so an odd trailing character is ignored: "ABC" gives
        /// {0xAB}. Any character that is not a hex digit makes the whole result an empty array
        /// instead of throwing.
        /// </summary>
        public static byte[] ConvertStringToByteArray(string _sHexString)
        {
            int length = _sHexString.Length / 2;
            byte[] abResult = new byte[length];
            try
            {
                for (int index = 0; index < length; ++index)
                {
                    abResult[index] = Convert.ToByte(_sHexString.Substring(2 * index, 2), 16);
                }
            }
            catch (Exception)
            {
                abResult = new byte[0];
            }
            return abResult;
        }

        public static string GetTitleWithRawDataString(
            string _sTitle,
            byte[] _baData,
            int _nNumberOfOctetsPerRow = nDEFAULT_NUMBER_OF_OCTETS_PER_ROW)
        {
            // The title is prepended directly to the dump, with no separator between them.
            return _sTitle + CSHelper.ConvertByteArrayToString(_baData, _nNumberOfOctetsPerRow, sDEFAULT_FORMAT_OCTET, sDEFAULT_OCTET_SEPARATOR);
        }

        /// <summary>
        /// Formats each octet and puts the separator between octets; after every
        /// _nNumberOfOctetsPerRow octets a newline replaces the separator, and nothing follows the
        /// last octet. For {1,2,3} with a row width of 2 the result is "01 02", a newline, then
        /// "03". A null array yields an empty string.
        /// </summary>
        public static string ConvertByteArrayToString(
            byte[] _baData,
            int _nNumberOfOctetsPerRow = nDEFAULT_NUMBER_OF_OCTETS_PER_ROW,
            string _sFormatOctet = sDEFAULT_FORMAT_OCTET,
            string _sOctetSeparator = sDEFAULT_OCTET_SEPARATOR)
        {
            if (_baData == null)
                return string.Empty;
            if (string.IsNullOrEmpty(_sFormatOctet))
                _sFormatOctet = sDEFAULT_FORMAT_OCTET;
            StringBuilder stringBuilder = new StringBuilder();
            for (int index = 0; index < _baData.Length; ++index)
            {
                byte bOctet = _baData[index];
                stringBuilder.Append(string.Format(_sFormatOctet, bOctet));
                bool fEndOfRow = false;
                // A row width of zero or less means one single row with no line breaks.
                if (_nNumberOfOctetsPerRow > 0)
                    fEndOfRow = (index + 1) % _nNumberOfOctetsPerRow == 0;
                bool fLastByte = index == _baData.Length - 1;
                if (fEndOfRow && !fLastByte)
                    stringBuilder.Append(Environment.NewLine);
                else if (!fLastByte)
                    stringBuilder.Append(_sOctetSeparator);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Decodes bytes as ASCII. Unless _fIgnoreZeroTermination is set, decoding stops before the
        /// first zero byte, so {0x41,0x42,0,0x43} gives "AB"; with the flag set, the zero byte and
        /// everything after it are decoded too.
        /// </summary>
        public static string ConvertByteArrayWithAsciiDataToString(
            this byte[] _baAsciiData,
            bool _fIgnoreZeroTermination = false)
        {
            if (_baAsciiData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baAsciiData)));
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            int length = _baAsciiData.Length;
            if (!_fIgnoreZeroTermination)
            {
                int nIndexOfZero = Array.IndexOf<byte>(_baAsciiData, (byte)0);
                if (nIndexOfZero > -1)
                    length = nIndexOfZero;
            }
            return asciiEncoding.GetString(_baAsciiData, 0, length);
        }

        /// <summary>
        /// Reads up to 4 bytes as an unsigned value, big-endian by default. On a little-endian
        /// platform big-endian input is reversed and then padded at the end: {0x12,0x34} becomes
        /// {0x34,0x12,0,0}, which is 0x1234.
        /// </summary>
        public static uint ToUInt32(byte[] _abData, bool _fLittleEndian = false)
        {
            if (_abData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abData)));
            if (_abData.Length == 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be empty]", nameof(_abData)));
            if (_abData.Length > 4)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", "Length", _abData.Length));
            uint nValue;
            // The bytes are copied so that reversing them never changes the caller's array.
            byte[] abData = new byte[_abData.Length];
            Array.Copy(_abData, abData, _abData.Length);
            try
            {
                if (BitConverter.IsLittleEndian && !_fLittleEndian)
                    Array.Reverse(abData);
                nValue = BitConverter.ToUInt32(CSHelper.FillUpArray(abData, 4), 0);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Can't convert byte array [{0}] to UInt32", CSHelper.ConvertByteArrayToString(abData)), ex);
            }
            return nValue;
        }

        /// <summary>
        /// Same approach as ToUInt32, but for up to 8 bytes, padded to 8 before BitConverter reads
        /// them.
        /// </summary>
        public static ulong ToUInt64(byte[] _abData, bool _fLittleEndian = false)
        {
            if (_abData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abData)));
            if (_abData.Length == 0)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be empty]", nameof(_abData)));
            if (_abData.Length > 8)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", "Length", _abData.Length));
            ulong lValue;
            byte[] abData = new byte[_abData.Length];
            Array.Copy(_abData, abData, _abData.Length);
            try
            {
                if (BitConverter.IsLittleEndian && !_fLittleEndian)
                    Array.Reverse(abData);
                lValue = BitConverter.ToUInt64(CSHelper.FillUpArray(abData, 8), 0);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Can't convert byte array [{0}] to UInt32", CSHelper.ConvertByteArrayToString(abData)), ex);
            }
            return lValue;
        }

        /// <summary>
        /// Gives the low three bytes of the value, which must fit in 24 bits. In big-endian order
        /// the 4-byte form has its unused high byte first and is skipped; in little-endian order it
        /// is last and is left out. Example: 0x123456 big-endian gives {0x12,0x34,0x56}.
        /// </summary>
        public static byte[] To3ByteArray(uint _nValue, bool _fLittleEndian = false)
        {
            if (_nValue > 16777215U)
                throw new ArgumentException(string.Format("The value '{0}' is to big for the {1} byte array", _nValue, 3));
            byte[] abValue = CSHelper.ToByteArray(_nValue, _fLittleEndian);
            byte[] abResult = new byte[3];
            int sourceIndex = 0;
            if (!_fLittleEndian)
                sourceIndex = 1;
            Array.Copy(abValue, sourceIndex, abResult, 0, abResult.Length);
            return abResult;
        }

        /// <summary>
        /// Gives the low six bytes of the value, which must fit in 48 bits. In big-endian order the
        /// two unused high bytes come first and are skipped by starting at index 2.
        /// </summary>
        public static byte[] To6ByteArray(ulong _lValue, bool _fLittleEndian = false)
        {
            if (_lValue > 281474976710655UL)
                throw new ArgumentException(string.Format("The value '{0}' is to big for the {1} byte array", _lValue, 6));
            byte[] abValue = CSHelper.ToByteArray(_lValue, _fLittleEndian);
            byte[] abResult = new byte[6];
            int sourceIndex = 0;
            if (!_fLittleEndian)
                sourceIndex = 2;
            Array.Copy(abValue, sourceIndex, abResult, 0, abResult.Length);
            return abResult;
        }

        /// <summary>
        /// Gives the 4 bytes of the value, most significant first unless _fLittleEndian is set;
        /// To3ByteArray depends on this ordering.
        /// </summary>
        public static byte[] ToByteArray(uint _nValue, bool _fLittleEndian = false)
        {
            byte[] bytes = BitConverter.GetBytes(_nValue);
            if (BitConverter.IsLittleEndian && !_fLittleEndian)
                Array.Reverse(bytes);
            byte[] numArray = new byte[4];
            Array.Copy(bytes, numArray, numArray.Length);
            return bytes;
        }

        /// <summary>
        /// Gives the 8 bytes of the value, most significant first unless _fLittleEndian is set;
        /// To6ByteArray depends on this ordering.
        /// </summary>
        public static byte[] ToByteArray(ulong _lValue, bool _fLittleEndian = false)
        {
            byte[] bytes = BitConverter.GetBytes(_lValue);
            if (BitConverter.IsLittleEndian && !_fLittleEndian)
                Array.Reverse(bytes);
            byte[] numArray = new byte[8];
            Array.Copy(bytes, numArray, numArray.Length);
            return bytes;
        }

        /// <summary>
        /// BitArrays are equal only if their lengths match and every bit matches; there is no
        /// tail-comparison mode as in the byte overload.
        /// </summary>
        public static bool ArraysEqual(BitArray _fa1, BitArray _fa2)
        {
            if (_fa1 == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_fa1)));
            if (_fa2 == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_fa2)));
            bool fEqual = true;
            if (_fa1.Length != _fa2.Length)
            {
                fEqual = false;
            }
            else
            {
                for (int index = 0; index < _fa2.Length; ++index)
                {
                    if (_fa1.Get(index) != _fa2.Get(index))
                    {
                        fEqual = false;
                        break;
                    }
                }
            }
            return fEqual;
        }

        /// <summary>
        /// Reads two bytes as a big-endian 16-bit word: {0x12,0x34} at index 0 gives 0x1234.
        /// </summary>
        public static ushort GetWordFromByteArray(this byte[] _abData, uint _dwIndex = 0)
        {
            if (_abData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abData)));
            // The bounds check is done in ulong so that an index close to uint.MaxValue cannot
            // wrap around and pass the check.
            if ((ulong)_dwIndex + 2UL > (ulong)_abData.Length)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_dwIndex), _dwIndex.ToString()));
            byte num1 = _abData[(int)_dwIndex];
            ushort num2 = _abData[(int)_dwIndex + 1];
            return (ushort)(((int)num1 << 8) | (int)num2);
        }

        /// <summary>
        /// Combines two big-endian words into a 32-bit value, high word first: bytes 12 34 56 78
        /// give 0x12345678.
        /// </summary>
        public static uint GetDwordFromByteArray(byte[] _abData, uint _dwIndex = 0)
        {
            if (_abData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abData)));
            if ((ulong)_dwIndex + 4UL > (ulong)_abData.Length)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_dwIndex), _dwIndex.ToString()));
            ushort wordFromByteArray1 = CSHelper.GetWordFromByteArray(_abData, _dwIndex);
            ushort wordFromByteArray2 = CSHelper.GetWordFromByteArray(_abData, _dwIndex + 2U);
            return (uint)((int)wordFromByteArray1 << 16 | (int)wordFromByteArray2);
        }

        /// <summary>
        /// Left-pads arrays shorter than 8 bytes with zeros so they read as a big-endian value:
        /// {0x01,0x02} gives 0x0102. For longer arrays only the first 8 bytes are used.
        /// </summary>
        public static ulong GetLongFromSmallerByteArray(byte[] _abData)
        {
            ulong lValue = 0;
            if (_abData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abData)));
            if (_abData.Length < 8)
                lValue = CSHelper.GetLongFromByteArray(CSHelper.FillUpArrayFromBeginning(_abData, 8));
            else
                lValue = CSHelper.GetLongFromByteArray(_abData);
            return lValue;
        }

        /// <summary>
        /// Combines two big-endian dwords into a 64-bit value, the one at _dwIndex forming the high
        /// half.
        /// </summary>
        public static ulong GetLongFromByteArray(byte[] _abData, uint _dwIndex = 0)
        {
            if (_abData == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_abData)));
            if ((ulong)_dwIndex + 8UL > (ulong)_abData.Length)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_dwIndex), _dwIndex.ToString()));
            uint dwordFromByteArray1 = CSHelper.GetDwordFromByteArray(_abData, _dwIndex);
            uint dwordFromByteArray2 = CSHelper.GetDwordFromByteArray(_abData, _dwIndex + 4U);
            return (ulong)dwordFromByteArray1 << 32 | (ulong)dwordFromByteArray2;
        }

        /// <summary>
        /// Passes true for _fMinorOnly, so with 4 or more bytes only the second number is returned.
        /// </summary>
        public static string ToUserFriendlyVersion(byte[] _baVersion) => CSHelper.ToUserFriendlyVersion(_baVersion, CSHelper.cSEPARATOR_VERSION_DEFAULT, true);

        public static string ToUserFriendlyVersion(byte[] _baVersion, bool _fMinorOnly) => CSHelper.ToUserFriendlyVersion(_baVersion, CSHelper.cSEPARATOR_VERSION_DEFAULT, _fMinorOnly);

        /// <summary>
        /// Bytes 0 and 1 form the first number in big-endian order; if at least 4 bytes are given,
        /// bytes 2 and 3 form the second. {0,1,0,2} gives "1.2", or "2" with _fMinorOnly. With 2 or
        /// 3 bytes only the first number is returned, whatever the flag. Fewer than 2 bytes or null
        /// give an empty string.
        /// </summary>
        public static string ToUserFriendlyVersion(
          byte[] _baVersion,
          char _cSeparator,
          bool _fMinorOnly)
        {
            if (_baVersion == null)
                return string.Empty;
            if (_baVersion.Length < 2)
                return string.Empty;
            string sVersion = string.Empty;
            ushort num1 = _baVersion[0];
            ushort num2 = (ushort)((uint)num1 << 8);
            ushort num3 = (ushort)((uint)num2 + (uint)_baVersion[1]);
            sVersion = num3.ToString();
            if (_baVersion.Length >= 4)
            {
                ushort num4 = _baVersion[2];
                ushort num5 = (ushort)((uint)num4 << 8);
                ushort num6 = (ushort)((uint)num5 + (uint)_baVersion[3]);
                string sMinorVersion = num6.ToString();
                if (_fMinorOnly)
                    sVersion = sMinorVersion;
                else
                    sVersion = sVersion + _cSeparator + sMinorVersion;
            }
            return sVersion;
        }

        /// <summary>
        /// Replaces each CR, LF and tab by its own space, so "\r\n" becomes two spaces; null stays
        /// null.
        /// </summary>
        public static string ConvertWhitespaceToSpaces(string _sValue)
        {
            if (_sValue == null)
                return null;
            return string.Empty == _sValue ? string.Empty : Regex.Replace(_sValue, "[\n\r\t]", " ");
        }

        public static string ConvertNewlinesToSingleSpaces(string _sValue)
        {
            if (_sValue == null)
                return null;
            if (string.Empty == _sValue)
                return string.Empty;
            // CRLF pairs are replaced first so that each becomes one space; then each remaining LF
            // is replaced. A lone CR is kept.
            return _sValue.Replace(sNEW_LINE, " ").Replace('\n', ' ');
        }

        public static int GetUtf8ByteLengthFromString(this string _sText)
        {
            if (_sText == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_sText)));
            return Encoding.UTF8.GetBytes(_sText).Length;
        }

        /// <summary>
        /// Drops characters from the end, one at a time, until the UTF-8 encoding fits the byte
        /// limit, e.g. "äb" (3 bytes) with a limit of 2 becomes "ä". A negative limit gives an
        /// empty string, and text already within the limit is returned unchanged.
        /// </summary>
        public static string ShortenTextToUtf8ByteLength(this string _sText, int _nNewUtf8ByteLength)
        {
            if (_sText == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_sText)));
            if (_nNewUtf8ByteLength < 0)
                return string.Empty;
            if (CSHelper.GetUtf8ByteLengthFromString(_sText) <= _nNewUtf8ByteLength)
                return _sText;
            string sShortText = _sText;
            // The byte length is recomputed on each pass, so the cost grows with both the text
            // length and the number of removed characters.
            for (; CSHelper.GetUtf8ByteLengthFromString(sShortText) > _nNewUtf8ByteLength; sShortText = sShortText.Remove(sShortText.Length - 1))
            {
            }
            return sShortText;
        }

        public static string MakeVersionStringFromArray(byte[] _baVersion, int _nToBase = nBASE_DEFAULT) => CSHelper.MakeVersionStringFromArray(_baVersion, _nToBase, CSHelper.cSEPARATOR_VERSION_DEFAULT.ToString());

        /// <summary>
        /// Formats the first three bytes in the given base and joins them with the separator;
        /// further bytes are ignored. Base 16 is uppercased: {1,10,255} gives "1.A.FF". Fewer than
        /// three bytes or null give an empty string.
        /// </summary>
        public static string MakeVersionStringFromArray(
          byte[] _baVersion,
          int _nToBase,
          string _sSeperator)
        {
            if (_baVersion == null)
                return string.Empty;
            if (_baVersion.Length < 3)
                return string.Empty;
            string sVersion = string.Format("{0}{3}{1}{3}{2}", Convert.ToString(_baVersion.ElementAt<byte>(0), _nToBase), Convert.ToString(_baVersion.ElementAt<byte>(1), _nToBase), Convert.ToString(_baVersion.ElementAt<byte>(2), _nToBase), _sSeperator);
            if (_nToBase == 16)
                sVersion = sVersion.ToUpper();
            return sVersion;
        }

        /// <summary>
        /// Deletes every file and subdirectory, recursively, but keeps the directory itself; a
        /// directory that does not exist is silently skipped.
        /// </summary>
        public static void ClearDirectory(string _sDirectoryWithPath)
        {
            if (!Directory.Exists(_sDirectoryWithPath))
                return;
            string[] files = Directory.GetFiles(_sDirectoryWithPath);
            string[] directories = Directory.GetDirectories(_sDirectoryWithPath);
            foreach (string path in files)
                File.Delete(path);
            foreach (string path in directories)
                Directory.Delete(path, true);
        }

        /// <summary>
        /// Enumerates lazily and stops at the first entry, so a large directory is never listed in
        /// full. Null, empty or missing paths throw.
        /// </summary>
        public static bool IsDirectoryEmpty(string _sDirectory)
        {
            if (_sDirectory == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_sDirectory)));
            if (_sDirectory == string.Empty)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be empty]", nameof(_sDirectory)));
            if (!Directory.Exists(_sDirectory))
                throw new ArgumentException(string.Format("Argument is not valid. [Directory '{0}' not exists]", nameof(_sDirectory)));
            using (IEnumerator<string> enumerator = Directory.EnumerateFileSystemEntries(_sDirectory).GetEnumerator())
                return !enumerator.MoveNext();
        }

        /// <summary>
        /// Name made of the project name and the device's individual address string, joined by an
        /// underscore.
        /// </summary>
        public static string GetDefaultFileName(IProject _project, IDevice _device) => _project.Name + "_" + _device.IndividualAddressString;

        /// <summary>
        /// Builds a WPF pack URI pointing to a resource compiled into the named assembly.
        /// </summary>
        public static BitmapImage CreateBitmapImage(string _sAssemblyName, string _sPathImageResource) => new BitmapImage(new Uri("pack://application:,,,/" + _sAssemblyName + ";component/" + _sPathImageResource));

        /// <summary>
        /// Converts only values that are declared members of T; any other value, such as an
        /// undeclared combination of flags, returns false and leaves the default of T in the out
        /// parameter.
        /// </summary>
        public static bool ConvertToEnum<T>(int _value, out T _conversionResult)
        {
            _conversionResult = default(T);
            bool fIsDefined = Enum.IsDefined(typeof(T), _value);
            if (fIsDefined)
                _conversionResult = (T)Enum.ToObject(typeof(T), _value);
            return fIsDefined;
        }

        public static bool ConvertToEnum<T>(byte _value, out T _conversionResult)
        {
            _conversionResult = default(T);
            // The byte is first converted to the enum's underlying type, because Enum.IsDefined
            // needs a value of exactly that type.
            bool fIsDefined = Enum.IsDefined(typeof(T), Convert.ChangeType(_value, Enum.GetUnderlyingType(typeof(T))));
            if (fIsDefined)
                _conversionResult = (T)Enum.ToObject(typeof(T), (object)_value);
            return fIsDefined;
        }

        /// <summary>
        /// Joins the messages from GetListOfAllMessagesOfException, outermost first, each followed
        /// by a CRLF, including the last one.
        /// </summary>
        public static string GetAllMessagesOfException(Exception _ex)
        {
            string sMessages = string.Empty;
            foreach (string sMessage in CSHelper.GetListOfAllMessagesOfException(_ex))
            {
                sMessages += sMessage;
                sMessages += sNEW_LINE;
            }
            return sMessages;
        }

        /// <summary>
        /// Walks the InnerException chain from the given exception inward; a null exception gives
        /// an empty list.
        /// </summary>
        public static List<string> GetListOfAllMessagesOfException(Exception _ex)
        {
            List<string> liMessages = new List<string>();
            if (_ex == null)
                return liMessages;
            Exception exception = _ex;
            do
            {
                liMessages.Add(exception.Message);
                exception = exception.InnerException;
            }
            while (exception != null);
            return liMessages;
        }

        /// <summary>
        /// The result is truncated toward zero: 1 of 3 gives 33. It is not capped, so a count above
        /// the total gives more than 100.
        /// </summary>
        public static uint CalculatePercentValue(uint _nCount, uint _nCountAll)
        {
            if (_nCountAll == 0)
                throw new ArgumentOutOfRangeException(string.Format("The value of {0} [{1}] must not be 0!", nameof(_nCountAll), _nCountAll));
            return (uint)((double)_nCount / (double)_nCountAll * 100.0);
        }

        /// <summary>
        /// Throws InvalidOperationException for an empty array; arrays of one or two elements are
        /// handled directly, longer ones by a linear scan.
        /// </summary>
        public static int Min(int[] arr)
        {
            int nMin;
            switch (arr.Length)
            {
                case 0:
                    throw new InvalidOperationException();
                case 1:
                    return arr[0];
                case 2:
                    return Math.Min(arr[0], arr[1]);
                default:
                    nMin = arr[0];
                    for (int index = 1; index < arr.Length; ++index)
                    {
                        if (arr[index] < nMin)
                            nMin = arr[index];
                    }
                    return nMin;
            }
        }

        /// <summary>
        /// Same rules as the array overload: throws on an empty list, otherwise returns the
        /// smallest element.
        /// </summary>
        public static int Min(List<int> _li)
        {
            int nMin;
            switch (_li.Count)
            {
                case 0:
                    throw new InvalidOperationException();
                case 1:
                    return _li[0];
                case 2:
                    return Math.Min(_li[0], _li[1]);
                default:
                    nMin = _li[0];
                    for (int index = 1; index < _li.Count; ++index)
                    {
                        if (_li[index] < nMin)
                            nMin = _li[index];
                    }
                    return nMin;
            }
        }

        /// <summary>
        /// Retries when setting the text throws ExternalException: up to 10 attempts with 100 ms
        /// pauses, at most 900 ms of waiting, and the exception from the last attempt is rethrown.
        /// Other exception types are not caught.
        /// </summary>
        public static void CopyTextToClipboard(IClipboard _clpbrd, string _sText)
        {
            int nNumberOfTries = 10;
            int nDelayBetweenTriesMs = 100;
            for (int index = 0; index < nNumberOfTries; ++index)
            {
                try
                {
                    _clpbrd.SetText(_sText);
                    break;
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    if (index < nNumberOfTries - 1)
                        System.Threading.Thread.Sleep(nDelayBetweenTriesMs);
                    else
                        throw;
                }
            }
        }

        /// <summary>
        /// Uses a new CSClipboardWrapper for each call.
        /// </summary>
        public static void CopyTextToClipboard(string _sText) => CSHelper.CopyTextToClipboard(new CSClipboardWrapper(), _sText);

        public static System.Xml.Schema.XmlSchema GetXmlSchemaFromResources(string _sFileNameXmlSchema)
        {
            System.Xml.Schema.XmlSchema xmlSchema = null;
            // The schema is read from the executing assembly's resource named
            // "Dratalix.CS.DaliGwDca.Schemes." followed by the given file name.
            using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Dratalix.CS.DaliGwDca.Schemes." + _sFileNameXmlSchema))
                xmlSchema = System.Xml.Schema.XmlSchema.Read(manifestResourceStream, null);
            return xmlSchema;
        }

        /// <summary>
        /// Returns null if the resource named path, '.', file name does not exist or has zero
        /// length, rather than throwing.
        /// </summary>
        public static System.Xml.XmlDocument GetXmlDocumentFromResources(
          string _sResourcePath,
          string _sFileNameXmlDocument)
        {
            System.Xml.XmlDocument xmlDocument = null;
            using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(_sResourcePath + CSHelper.cRECOURCE_PATH_SEPARATOR_DEFAULT.ToString() + _sFileNameXmlDocument))
            {
                if (manifestResourceStream != null && manifestResourceStream.Length > 0L)
                {
                    xmlDocument = new System.Xml.XmlDocument();
                    xmlDocument.Load(manifestResourceStream);
                }
            }
            return xmlDocument;
        }

        /// <summary>
        /// Rounds to the nearest integer, with .5 going to the even neighbour: 2 of 3 gives 67, 1
        /// of 8 (12.5) gives 12. A total of zero or less returns -1.
        /// </summary>
        public static int CalculateProgressPercentage(int _nCountAll, int _nCountProcessed)
        {
            int nPercentage = -1;
            if (_nCountAll > 0)
                nPercentage = Convert.ToInt32((double)_nCountProcessed / (double)_nCountAll * 100.0);
            return nPercentage;
        }

        /// <summary>
        /// Uses Count directly for ICollection instances; any other sequence is enumerated once to
        /// the end to count it.
        /// </summary>
        public static int GetNumberOfElementsFromEnumerable<T>(IEnumerable<T> _enumerable)
        {
            int nCount = 0;
            switch (_enumerable)
            {
                case ICollection<T> objs:
                    nCount = objs.Count;
                    break;
                default:
                    using (IEnumerator<T> enumerator = _enumerable.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                            ++nCount;
                    }
                    break;
            }
            return nCount;
        }

        /// <summary>
        /// Stops after the first element, so even an endless sequence is enumerated only once.
        /// </summary>
        public static bool ExistsElementsInEnumerable<T>(IEnumerable<T> _enumerable)
        {
            bool fExists = false;
            foreach (T obj in _enumerable)
            {
                fExists = true;
                break;
            }
            return fExists;
        }

        /// <summary>
        /// Decodes one byte with ASCIIEncoding and returns the single resulting character.
        /// </summary>
        public static char ConvertAsciiCodeToChar(byte _bAsciiCode) => new ASCIIEncoding().GetString(new byte[1]
        {
      _bAsciiCode
        }, 0, 1).ToCharArray()[0];

        /// <summary>
        /// A host string is accepted when it is not null or empty and contains no forbidden
        /// character; its format is not checked further.
        /// </summary>
        public static bool IsValidHostString(string _sHost) => !(string.IsNullOrEmpty(_sHost) || _sHost.IndexOfAny(CSHelper.caFORBIDDEN_CHARS_FOR_HOST) >= 0);

        /// <summary>
        /// The string must parse as an absolute URI, contain no space, have a valid scheme name and
        /// a host whose type is not Unknown. Any parse failure, null included, returns false.
        /// </summary>
        public static bool IsValidUrlString(string _sUrl)
        {
            Uri uri;
            try
            {
                uri = new Uri(_sUrl);
            }
            catch
            {
                return false;
            }
            return !(_sUrl.IndexOfAny(CSHelper.caFORBIDDEN_CHARS_FOR_URL) >= 0 || !Uri.CheckSchemeName(uri.Scheme) || Uri.CheckHostName(uri.Host) == UriHostNameType.Unknown);
        }

        /// <summary>
        /// Uses ref so a null variable receives a new list; an existing list is cleared in place,
        /// so every other reference to it also sees it empty.
        /// </summary>
        public static void CreateOrClearList<T>(ref List<T> _li)
        {
            if (_li == null)
                _li = new List<T>();
            else
                _li.Clear();
        }

        /// <summary>
        /// Sets or clears one bit depending on _fValue; bit index 0 is the least significant bit.
        /// </summary>
        public static byte SetBit(byte _bData, int _nBitIndex, bool _fValue)
        {
            if (_nBitIndex < 0 || _nBitIndex > 7)
                throw new ArgumentOutOfRangeException(string.Format("The value of {0} [{1}] is out of range! (Range: 0-7)", nameof(_nBitIndex), _nBitIndex));
            return _fValue ? CSHelper.SetBit(_bData, _nBitIndex) : CSHelper.ClearBit(_bData, _nBitIndex);
        }

        /// <summary>
        /// ORs in the bit: SetBit(0x00, 3) gives 0x08.
        /// </summary>
        public static byte SetBit(byte _b, int _nBitIndex)
        {
            if (_nBitIndex < 0 || _nBitIndex > 7)
                throw new ArgumentOutOfRangeException(string.Format("The value of {0} [{1}] is out of range! (Range: 0-7)", nameof(_nBitIndex), _nBitIndex));
            return (byte)((uint)_b | (uint)(byte)(1 << _nBitIndex));
        }

        /// <summary>
        /// ANDs with the inverted mask: ClearBit(0xFF, 0) gives 0xFE.
        /// </summary>
        public static byte ClearBit(byte _b, int _nBitIndex)
        {
            if (_nBitIndex < 0 || _nBitIndex > 7)
                throw new ArgumentOutOfRangeException(string.Format("The value of {0} [{1}] is out of range! (Range: 0-7)", nameof(_nBitIndex), _nBitIndex));
            return (byte)((uint)_b & ~(uint)(byte)(1 << _nBitIndex));
        }

        /// <summary>
        /// Shifts the bit down to position 0 and tests it: GetBit(0x08, 3) gives true.
        /// </summary>
        public static bool GetBit(byte _b, int _nBitIndex)
        {
            if (_nBitIndex < 0 || _nBitIndex > 7)
                throw new ArgumentOutOfRangeException(string.Format("The value of {0} [{1}] is out of range! (Range: 0-7)", nameof(_nBitIndex), _nBitIndex));
            return ((uint)(byte)((uint)_b >> _nBitIndex) & 1U) == 1U;
        }

        /// <summary>
        /// Keeps only the last two decimal digits, e.g. 123 gives 23; negative input throws.
        /// </summary>
        public static byte ConvertToTwoDigitYear(int _nYear)
        {
            if (_nYear < 0)
                throw new ArgumentOutOfRangeException(string.Format("The value of {0} [{1}] is out of range! (Should be not negative!)", nameof(_nYear), _nYear));
            return (byte)(_nYear % 100);
        }
    }
}
