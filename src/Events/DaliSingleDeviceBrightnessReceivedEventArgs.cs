/*
 * Event data for a brightness value received for a single DALI device. The DALI system is passed
 * to the base class, and the device number and brightness bytes are stored read-only.
 */
namespace Dratalix.CS.DaliGwDca.Events
{
    public class DaliSingleDeviceBrightnessReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member variables.
        private readonly byte m_bSingleDeviceNumber;
        private readonly byte m_bBrightness;
        #endregion

        #region Properties.
        public byte SingleDeviceNumber
        {
            get
            {
                return this.m_bSingleDeviceNumber;
            }
        }
        public byte Brightness
        {
            get
            {
                return this.m_bBrightness;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// Neither byte is range-checked, so the values reach handlers exactly as passed in,
        /// anywhere from 0 to 255.
        /// </summary>
        public DaliSingleDeviceBrightnessReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bSingleDeviceNumber, byte _bBrightness)
            : base(_eDaliSystem)
        {
            this.m_bSingleDeviceNumber = _bSingleDeviceNumber;
            this.m_bBrightness = _bBrightness;
        }
        #endregion
    }
}
