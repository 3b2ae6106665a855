/*
 * Pairs a name with a byte array as an IDataEntry, and sets both only in the constructor.
 */
namespace Dratalix.CS.DaliGwDca.Data
{
    public class CSDataEntry: IDataEntry
    {
        #region Member Fields

        private readonly string m_sName;
        /// <summary>
        /// The array is stored by reference, so changes the caller makes to it later show through
        /// Data.
        /// </summary>
        private readonly byte[] m_baData;

        #endregion

        #region Properties

        public string Name
        {
            get { return m_sName; }
        }

        public byte[] Data
        {
            get { return m_baData; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// With no arguments the entry gets an empty name and a one-byte array, so Data is never
        /// null in this case.
        /// </summary>
        public CSDataEntry () : this(string.Empty, new byte[]{0})
        {}

        public CSDataEntry (string _sName, byte[] _baData)
        {
            m_sName = _sName;
            m_baData = _baData;
        }

        #endregion
    }
}
