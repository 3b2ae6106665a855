/*
 * Exception for hardware types that do not fit, holding the type from the database and,
 * optionally, the one from the gateway. The byte-array constructors turn their input into ulong
 * values with CSHelper.ToUInt64. They then chain to the ulong constructors, which build the
 * message and set the properties.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    //
    // The hardware type from the gateway and the database of the ETS are not compatible.
    //
    public class InvalidHardwareTypeException : Exception
    {
        #region Definitions.
        /// <summary>
        /// X12 prints the value as upper-case hex padded to at least 12 digits, so 0x1A appears as
        /// '0x00000000001A'. The value is also shown as text from
        /// CSInterfaceObjectDevice.ConvertHardwareTypeToString.
        /// </summary>
        public const string sFORMAT_INVALID_HARDWARE_TYPE = "Hardware type is not valid. [type (database) '0x{0:X12}' ({1})]";
        public const string sFORMAT_INVALID_HARDWARE_TYPES = "Hardware types are not valid. [type (database) '0x{0:X12}' ({1}); type (gateway) '0x{2:X12}' ({3})]";
        #endregion

        #region Member variables.
        private ulong m_lHardwareTypeDatabase;
        private ulong m_lHardwareTypeGateway;
        #endregion

        #region Properties.
        public ulong HardwareTypeDatabase
        {
            get
            {
                return this.m_lHardwareTypeDatabase;
            }
        }
        public ulong HardwareTypeGateway
        {
            get
            {
                return this.m_lHardwareTypeGateway;
            }
        }
        #endregion

        #region Constructors / destructor.
        public InvalidHardwareTypeException(byte[] _baHardwareTypeDatabase)
            : this(CSHelper.ToUInt64(_baHardwareTypeDatabase, false))
        {
        }
        public InvalidHardwareTypeException(ulong _lHardwareTypeDatabase)
            : base(string.Format(sFORMAT_INVALID_HARDWARE_TYPE, _lHardwareTypeDatabase, CSInterfaceObjectDevice.ConvertHardwareTypeToString(_lHardwareTypeDatabase)))
        {
            this.m_lHardwareTypeDatabase = _lHardwareTypeDatabase;
            // With no gateway type given, HardwareTypeGateway is set to UInt64.MaxValue, so a
            // gateway type with that value cannot be told apart from none.
            this.m_lHardwareTypeGateway = UInt64.MaxValue;
        }
        public InvalidHardwareTypeException(byte[] _baHardwareTypeDatabase, byte[] _baHardwareTypeGateway)
            : this(CSHelper.ToUInt64(_baHardwareTypeDatabase, false), CSHelper.ToUInt64(_baHardwareTypeGateway, false))
        {
        }
        public InvalidHardwareTypeException(ulong _lHardwareTypeDatabase, ulong _lHardwareTypeGateway)
            : base(string.Format(sFORMAT_INVALID_HARDWARE_TYPES, _lHardwareTypeDatabase, CSInterfaceObjectDevice.ConvertHardwareTypeToString(_lHardwareTypeDatabase), _lHardwareTypeGateway, CSInterfaceObjectDevice.ConvertHardwareTypeToString(_lHardwareTypeGateway)))
        {
            this.m_lHardwareTypeDatabase = _lHardwareTypeDatabase;
            this.m_lHardwareTypeGateway = _lHardwareTypeGateway;
        }
        #endregion
    }
}
