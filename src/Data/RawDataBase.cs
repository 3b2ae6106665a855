using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// RawDataBase serves as the base class for all classes dealing with byte[] raw data. Moreover, it provides
    /// basic functionality for equality comparison.
    /// </summary>
    public abstract class RawDataBase : IEquatable<RawDataBase>
    {
        private byte[] m_baRawData;

        /// <summary>
        /// Gets the bytes of the raw data.
        /// </summary>
        /// <returns>The bytes of the raw data.</returns>
        public byte[] RawData { get => m_baRawData; }

        /// <summary>
        /// Initializes an instance of the RawData class.
        /// </summary>
        /// <param name="_baRawData">The raw data as a byte array which include command and parameter.</param>
        /// <param name="_nExpectedRawDataSize">The expected size of the raw data.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData.Length</i> is less than <i>_nExpectedRawDataSize</i>
        /// </exception>
        public RawDataBase(byte[] _baRawData, int _nExpectedRawDataSize)
        {
            if (_baRawData == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_baRawData"));
            }
            if (_baRawData.Length < _nExpectedRawDataSize)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format("Argument is out of range. [{0} = {1}]", "Length", _baRawData.Length));
            }

            m_baRawData = _baRawData;
        }

        /// <summary>
        /// Compares two RawDataBase object for equality.
        ///
        /// <i>true</i> means both objects have the same member values.
        /// </summary>
        /// <param name="_this">First object to compare.</param> 
        /// <param name="_other">Second object to compare.</param>
        /// <returns>
        /// <i>true</i> if the RawDataBase object are equal, <i>false</i> otherwise.
        /// </returns>
        public static bool operator ==(RawDataBase _this, RawDataBase _other)
        {
          // If both are null, return true.
          if (ReferenceEquals(_this, null) && ReferenceEquals(_other, null))
          {
              return true;
          }

          // If one is null, but not both, return false.
          if (ReferenceEquals(_this, null) || ReferenceEquals(_other, null))
          {
              return false;
          }

          // If both are the same instance, return true.
          if (ReferenceEquals(_this, _other))
          {
              return true;
          }

          return _this.Equals(_other);
        }

        /// <summary>
        /// Compares two RawDataBase object for inequality.
        ///
        /// <i>true</i> means both objects do not have the same member values.
        /// </summary>
        /// <param name="_this">First object to compare.</param> 
        /// <param name="_other">Second object to compare.</param>
        /// <returns>
        /// <i>true</i> if the RawDataBase object are not equal, <i>false</i> otherwise.
        /// </returns>
        public static bool operator !=(RawDataBase _this, RawDataBase _other)
        {
            return !(_this == _other);
        }

        /// <summary>
        /// Compares two RawDataBase object for equality.
        ///
        /// <i>true</i> means both objects have the same member values.
        /// </summary>
        /// <param name="_obj">Second object to compare.</param>
        /// <returns>
        /// <i>true</i> if the RawDataBase object are equal, <i>false</i> otherwise.
        /// </returns>
        public override bool Equals(object _obj)
        {
            return Equals(_obj as RawDataBase);
        }

        /// <summary>
        /// Compares two RawDataBase object for equality.
        ///
        /// <i>true</i> means both objects have the same member values.
        /// </summary>
        /// <param name="_other">Second object to compare.</param>
        /// <returns>
        /// <i>true</i> if the RawDataBase object are equal, <i>false</i> otherwise.
        /// </returns>
        public bool Equals(RawDataBase _other)
        {
            // If parameter is null, return false:
            if (ReferenceEquals(_other, null))
            {
                return false;
            }

            bool fIsEqual = false;

            if (ReferenceEquals(this, _other))
            {
                fIsEqual = true;
            }
            else
            {
                fIsEqual = (RawData.ArraysEqual(_other.RawData, false)); 
            }

            return fIsEqual;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int nHash = 269;
                foreach (byte bData in RawData)
                {
                    nHash = (nHash * 47) + bData;
                }
                return nHash;
            }
        }
    }
}
