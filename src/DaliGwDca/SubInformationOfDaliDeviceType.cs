/*
 * Wraps one raw byte of DALI device-type sub-information. The default value 0xFF marks the absence
 * of sub-information, and derived types decode the byte into typed fields.
 */
namespace Dratalix.CS.DaliGwDca
{
    ////////////////////////////////////////////////////////////////////////////////
    public class SubInformationOfDaliDeviceType
    {
        public const byte bNO_SUBINFOS = 0xFF;

        /// <summary>
        /// This field is protected so that derived types can recompute it from their decoded
        /// fields.
        /// </summary>
        protected byte m_bRawValue;
        public byte RawValue
        {
            get { return m_bRawValue; }
            set { m_bRawValue = value; }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public SubInformationOfDaliDeviceType() : this(bNO_SUBINFOS)
        {
        }

        ////////////////////////////////////////////////////////////////////////////////
        public SubInformationOfDaliDeviceType(byte _bRawValue)
        {
            m_bRawValue = _bRawValue;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public SubInformationOfDaliDeviceType(SubInformationOfDaliDeviceType _subInformationOfDevice)
        {
            // Only the raw byte is copied, because this base type has no other state.
            m_bRawValue = _subInformationOfDevice.m_bRawValue;
        }
    }
}
