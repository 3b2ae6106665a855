/*
 * Event data for a brightness value received for a DALI group. The DALI system goes to the base
 * class, and the group number and brightness are kept in read-only fields.
 */
namespace Dratalix.CS.DaliGwDca.Events
{
    public class DaliGroupBrightnessReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member variables.
        private readonly byte m_bGroupNumber;
        private readonly byte m_bBrightness;
        #endregion

        #region Properties.
        public byte GroupNumber
        {
            get
            {
                return this.m_bGroupNumber;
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
        /// Both bytes are stored as given, with no range check, so any value from 0 to 255 is
        /// accepted.
        /// </summary>
        public DaliGroupBrightnessReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bGroupNumber, byte _bBrightness)
            : base(_eDaliSystem)
        {
            this.m_bGroupNumber = _bGroupNumber;
            this.m_bBrightness = _bBrightness;
        }
        #endregion
    }
}
