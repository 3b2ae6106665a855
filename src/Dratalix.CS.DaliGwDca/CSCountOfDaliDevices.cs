/*
 * Holds two device counts that are set once at construction: a total and a number of new devices.
 * The parameterless constructor sets both to zero, and nothing here checks that the new count
 * stays within the total.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class CSCountOfDaliDevices
    {
        private int     m_nAllDevices;
        private int     m_nNewDevices;
        #region Properties
        public int AllDevices
        {
            get { return m_nAllDevices; }
        }
        public int NewDevices
        {
            get { return m_nNewDevices; }
        }
        #endregion
        #region Constructors
        public CSCountOfDaliDevices() : this(0, 0)
        {
        }
        public CSCountOfDaliDevices(int _nAllDevices, int _nNewDevices)
        {
            m_nAllDevices = _nAllDevices;
            m_nNewDevices = _nNewDevices;
        }
        #endregion
    }
}
