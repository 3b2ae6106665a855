/*
 * Exception for a project device id that is not valid, holding the id from the database and,
 * optionally, the one from the gateway. Both are written into the message in hex and as text from
 * CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    public class InvalidProjectDeviceIdException : Exception
    {
        #region Definitions.
        /// <summary>
        /// X12 pads the hex form to at least 12 upper-case digits, so an id of 255 is shown as
        /// '0x0000000000FF'.
        /// </summary>
        public const string sFORMAT_INVALID_PROJECT_DEVICE_ID = "Project device id is not valid. [id (database) '0x{0:X12}' ({1})]";
        public const string sFORMAT_INVALID_PROJECT_DEVICE_IDS = "Project device ids are not valid. [id (database) '0x{0:X12}' ({1}); id (gateway) '0x{2:X12}' ({3})]";
        #endregion

        #region Member variables.
        private ulong m_lProjectDeviceIdDatabase;
        private ulong m_lProjectDeviceIdGateway;
        #endregion

        #region Properties.
        public ulong ProjectDeviceIdDatabase
        {
            get
            {
                return this.m_lProjectDeviceIdDatabase;
            }
        }
        public ulong ProjectDeviceIdGateway
        {
            get
            {
                return this.m_lProjectDeviceIdGateway;
            }
        }
        #endregion

        #region Constructors / destructor.
        public InvalidProjectDeviceIdException(ulong _lProjectDeviceIdDatabase)
            : base(string.Format(sFORMAT_INVALID_PROJECT_DEVICE_ID, _lProjectDeviceIdDatabase, CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(_lProjectDeviceIdDatabase)))
        {
            this.m_lProjectDeviceIdDatabase = _lProjectDeviceIdDatabase;
            // This constructor sets ProjectDeviceIdGateway to UInt64.MaxValue, so a gateway id
            // with that value looks the same as none given.
            this.m_lProjectDeviceIdGateway = UInt64.MaxValue;
        }
        /// <summary>
        /// Used when both ids are known; each one is formatted the same way, in hex and as text,
        /// into the message.
        /// </summary>
        public InvalidProjectDeviceIdException(ulong _lProjectDeviceIdDatabase, ulong _lProjectDeviceIdGateway)
            : base(string.Format(sFORMAT_INVALID_PROJECT_DEVICE_IDS, _lProjectDeviceIdDatabase, CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(_lProjectDeviceIdDatabase), _lProjectDeviceIdGateway, CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(_lProjectDeviceIdGateway)))
        {
            this.m_lProjectDeviceIdDatabase = _lProjectDeviceIdDatabase;
            this.m_lProjectDeviceIdGateway = _lProjectDeviceIdGateway;
        }
        #endregion
    }
}
