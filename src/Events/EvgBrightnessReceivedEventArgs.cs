/*
 * Event data for a brightness value received for an EVG identified by EvgNumber, with the DALI
 * system held by the base class.
 */
namespace Dratalix.CS.DaliGwDca.Events
{
    public class EvgBrightnessReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member variables.
        private readonly byte m_bEvgNumber;
        private readonly byte m_bBrightness;
        #endregion

        #region Properties.
        public byte EvgNumber
        {
            get
            {
                return this.m_bEvgNumber;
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
        /// Both bytes are stored as given, without a range check, so handlers may see any value
        /// from 0 to 255.
        /// </summary>
        public EvgBrightnessReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bEvgNumber, byte _bBrightness)
            : base(_eDaliSystem)
        {
            this.m_bEvgNumber = _bEvgNumber;
            this.m_bBrightness = _bBrightness;
        }
        #endregion
    }
}
