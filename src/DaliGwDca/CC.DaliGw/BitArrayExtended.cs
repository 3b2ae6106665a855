using System;
using System.Collections;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Class with grouped bit flags with variant size.
    /// Provides set / reset / getting bit values and returns byte array and value.
    /// </summary>
    public class BitArrayExtended
    {
        #region Constants

        public const int nBYTE_LENGTH = 8;

        private const int nBITS_PER_BYTE = 8;
        protected const int nBIT_LENGTH = nBYTE_LENGTH * nBITS_PER_BYTE;

        #endregion

        #region Member

        private ulong m_lValue;
        private byte[] m_baValue;
        private BitArray m_bitArrayValue;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets grouped bit flags as value
        /// </summary>
        public ulong Value
        {
            get { return m_lValue; }
            set
            {
                m_lValue = value;

                UpdateByteArrayAndBitArrayFromValue();
            }
        }

        /// <summary>
        /// Gets or sets grouped bit flags as byte array
        /// </summary>
        public byte[] ByteArrayValue
        {
            get { return m_baValue; }
            set
            {
                m_baValue = value;

                UpdateValueAndBitArrayFromByteArray();
            }
        }

        /// <summary>
        /// Gets or sets grouped bit flags as bit array
        /// </summary>
        public BitArray BitArrayValue
        {
            get { return m_bitArrayValue; }
            set
            {
                m_bitArrayValue = value;

                UpdateByteArrayAndValueFromBitArray();
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public BitArrayExtended()
            : this(0)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_lValue">Value of grouped bit flags</param>
        public BitArrayExtended(ulong _lValue)
            : base()
        {
            m_lValue = _lValue;

            m_baValue = new byte[nBYTE_LENGTH];
            m_bitArrayValue = new BitArray(nBIT_LENGTH);

            UpdateByteArrayAndBitArrayFromValue();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_baValue">Byte array of grouped bit flags</param>
        public BitArrayExtended(byte[] _baValue)
            : base()
        {
            if (_baValue == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baValue)));
            }

            if (_baValue.Length != nBYTE_LENGTH)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_baValue.Length), _baValue.Length.ToString()));
            }

            m_baValue = new byte[nBYTE_LENGTH];
            m_bitArrayValue = new BitArray(nBIT_LENGTH);

            Array.Copy(_baValue, m_baValue, nBYTE_LENGTH);

            UpdateValueAndBitArrayFromByteArray();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_bitArrayValue">Bit array of grouped bit flags</param>
        public BitArrayExtended(BitArray _bitArrayValue)
            : base()
        {
            if (_bitArrayValue == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_bitArrayValue)));
            }

            if (_bitArrayValue.Length != nBIT_LENGTH)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_bitArrayValue.Length), _bitArrayValue.Length.ToString()));
            }

            m_baValue = new byte[nBYTE_LENGTH];
            m_bitArrayValue = new BitArray(_bitArrayValue);

            UpdateByteArrayAndValueFromBitArray();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Sets bit of given index to '1'
        /// </summary>
        /// <param name="_nIndex">Index of bit</param>
        public void SetBit(uint _nIndex)
        {
            if (_nIndex >= nBIT_LENGTH)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nIndex), _nIndex));
            }

            SetBit(_nIndex, true);
        }

        /// <summary>
        /// Resets bit of given index to '0'
        /// </summary>
        /// <param name="_nIndex">Index of bit</param>
        public void ResetBit(uint _nIndex)
        {
            if (_nIndex >= nBIT_LENGTH)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nIndex), _nIndex));
            }

            SetBit(_nIndex, false);
        }

        /// <summary>
        /// Gets value of bit at given index.
        /// </summary>
        /// <param name="_nIndex">Index of bit</param>
        public bool GetBit(uint _nIndex)
        {
            if (_nIndex >= nBIT_LENGTH)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nIndex), _nIndex));
            }

            return m_bitArrayValue.Get((int)_nIndex);
        }

        /// <summary>
        /// Gets GGFS Byte array for setting parameter value
        /// </summary>
        /// <returns>GGFS reversed byte array</returns>
        public byte[] GetBigEndianArray()
        {
            return GetGgfsReversedArray(m_baValue, EnumEndianness.evForceBigEndian);
        }

        /// <summary>
        /// Gets GGFS Byte array for setting parameter value
        /// </summary>
        /// <returns>GGFS reversed byte array</returns>
        public byte[] GetLittleEndianArray()
        {
            return GetGgfsReversedArray(m_baValue, EnumEndianness.evForceLittleEndian);
        }

        /// <summary>
        /// Gets value where value has big endian notation
        /// </summary>
        public ulong GetBigEndianValue()
        {
            return BitConverter.ToUInt64(GetBigEndianArray(), 0);
        }

        /// <summary>
        /// Gets value where value has little endian notation
        /// </summary>
        public ulong GetLittleEndianValue()
        {
            return BitConverter.ToUInt64(GetLittleEndianArray(), 0);
        }

        /// <summary>
        /// Updates byte array and bit array from value
        /// </summary>
        private void UpdateByteArrayAndBitArrayFromValue()
        {
            m_baValue = BitConverter.GetBytes(m_lValue);
            m_bitArrayValue = new BitArray(m_baValue);
        }

        /// <summary>
        /// Updates byte array and value from bit array
        /// </summary>
        private void UpdateByteArrayAndValueFromBitArray()
        {
            m_bitArrayValue.CopyTo(m_baValue, 0);
            m_lValue = BitConverter.ToUInt64(m_baValue, 0);
        }

        /// <summary>
        /// Updates value and bit array from byte array
        /// </summary>
        private void UpdateValueAndBitArrayFromByteArray()
        {
            m_lValue = BitConverter.ToUInt64(m_baValue, 0);
            m_bitArrayValue = new BitArray(m_baValue);
        }

        /// <summary>
        /// Sets bit to given value at given index of bit array.
        /// Updates byte array and value with new bit array.
        /// </summary>
        /// <param name="_nIndex">Index of bit</param>
        /// <param name="_fValue">Value of bit</param>
        /// <remarks>
        /// This method is intended as a helper method only.
        /// </remarks>
        private void SetBit(uint _nIndex, bool _fValue)
        {
            m_bitArrayValue.Set((int)_nIndex, _fValue);

            UpdateByteArrayAndValueFromBitArray();
        }

        /// <summary>
        /// Enumeration to specify what type of endianness should be used for data in enumerable.
        /// </summary>
        public enum EnumEndianness
        {
            /// <summary>
            /// Current system endianness should be used.
            /// </summary>
            evSystemEndian,

            /// <summary>
            /// Data will always be treated as little endian.
            /// </summary>
            evForceLittleEndian,

            /// <summary>
            /// Data will always be treated as big endian.
            /// </summary>
            evForceBigEndian
        }

        /// <summary>
        /// Determines if based on the system endianness and byte order that a byte array needs
        /// to be reversed to account for the endian difference.
        /// </summary>
        /// <param name="_eEndianness">Specifies the endianness of the data in the enumerable.</param>
        /// <returns>True if the system endianness is different from the specified endianness,
        /// otherwise false.</returns>
        private static bool NeedsReverse(EnumEndianness _eEndianness)
        {
            bool fNeedsReverse = false;

            switch (_eEndianness)
            {
                case EnumEndianness.evSystemEndian:
                    {
                        fNeedsReverse = false;
                        break;
                    }
                case EnumEndianness.evForceLittleEndian:
                    {
                        fNeedsReverse = !BitConverter.IsLittleEndian;
                        break;
                    }
                case EnumEndianness.evForceBigEndian:
                    {
                        fNeedsReverse = BitConverter.IsLittleEndian;
                        break;
                    }
            }

            return fNeedsReverse;
        }

        /// <summary>
        /// Gets GGFS reversed byte array.
        /// Performs no operation when there is nothing to reverse.
        /// </summary>
        /// <param name="_baArray">Origin byte array that may need to be reversed</param>
        /// <param name="_eEndianness">Endianness byte array shall use</param>
        /// <returns>Reversed byte array if needed, otherwise unchanged byte array</returns>
        private static byte[] GetGgfsReversedArray(byte[] _baArray, EnumEndianness _eEndianness)
        {
            if (NeedsReverse(_eEndianness))
            {
                byte[] baArray = new byte[_baArray.Length];

                Array.Copy(_baArray, baArray, _baArray.Length);
                Array.Reverse(baArray);

                return baArray;
            }
            else
            {
                return _baArray;
            }
        }

        #endregion
    }
}
