/*
 * Exception for import data that cannot be used, carrying either a data version or an
 * application's manufacturer id, number, version and fingerprint. No message is passed to the base
 * class, so Message is the default text of Exception. Callers must read the details from the
 * properties.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    //
    // The import failed because the data base is incompatible.
    //
    public class InvalidImportDataException : Exception
    {
        #region Member variables.
        private UInt32 m_nDataVersion = 0;
        private UInt16 m_nManufacturerId = 0;
        private UInt16 m_nApplicationNo = 0;
        private byte m_bApplicationVersion = 0;
        /// <summary>
        /// Each constructor assigns all five fields again, so changing these initial values here
        /// alone has no effect.
        /// </summary>
        private string m_sApplicationFingerprint = "0000";
        #endregion

        #region Properties.
        public UInt32 DataVersion
        {
            get
            {
                return this.m_nDataVersion;
            }
        }
        public UInt16 ManufacturerId
        {
            get
            {
                return this.m_nManufacturerId;
            }
        }
        public UInt16 ApplicationNo
        {
            get
            {
                return this.m_nApplicationNo;
            }
        }
        public byte ApplicationVersion
        {
            get
            {
                return this.m_bApplicationVersion;
            }
        }
        public string ApplicationFingerprint
        {
            get
            {
                return this.m_sApplicationFingerprint;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// Sets only the data version. The application fields get 0 and '0000', which is also what
        /// real zero values would look like.
        /// </summary>
        public InvalidImportDataException(UInt32 _nDataVersion)
        {
            this.m_nDataVersion = _nDataVersion;
            this.m_nManufacturerId = 0;
            this.m_nApplicationNo = 0;
            this.m_bApplicationVersion = 0;
            this.m_sApplicationFingerprint = "0000";
        }
        /// <summary>
        /// Sets the application fields and a data version of 0; the fingerprint is stored without a
        /// null check.
        /// </summary>
        public InvalidImportDataException(UInt16 _nManufacturerId, UInt16 _nApplicationNo, byte _bApplicationVersion, string _sApplicationFingerprint)
        {
            this.m_nDataVersion = 0;
            this.m_nManufacturerId = _nManufacturerId;
            this.m_nApplicationNo = _nApplicationNo;
            this.m_bApplicationVersion = _bApplicationVersion;
            this.m_sApplicationFingerprint = _sApplicationFingerprint;
        }
        #endregion
    }
}
