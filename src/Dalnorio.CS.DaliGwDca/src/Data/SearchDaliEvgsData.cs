using System;

namespace Dratalix.CS.DaliGwDca
{
    public class SearchDaliEvgsData : FunctionStateData
    {
        public const byte bINVALID_COUNT_FOUND_DEVICES = 0xFF;

        private int m_nCountFoundDevices;
        private int m_nCountFoundNewDevices;

        /// <summary>
        /// Returns the <i>COUNT_FOUND_DEVICES</i>
        /// </summary>
        /// <returns>Returns the <i>COUNT_FOUND_DEVICES</i>.</returns>
        public int CountFoundDevices { get => m_nCountFoundDevices; }

        /// <summary>
        /// Returns the <i>COUNT_FOUND_NEW_DEVICES</i>
        /// </summary>
        /// <returns>Returns the <i>COUNT_FOUND_NEW_DEVICES</i>.</returns>
        public int CountFoundNewDevices { get => m_nCountFoundNewDevices; }

        /// <summary>
        /// Initializes a new instance of the SearchDaliEvgsData class.
        /// </summary>
        /// <param name="_baRawData">The received payload of the function response.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 4 bytes.
        /// </exception>
        public SearchDaliEvgsData(byte[] _baRawData) : base(_baRawData, 0x01)
        {
            m_nCountFoundDevices = bINVALID_COUNT_FOUND_DEVICES;
            m_nCountFoundNewDevices = bINVALID_COUNT_FOUND_DEVICES;

            if (IsValid)
            {
                m_nCountFoundDevices = RawData[1];
                m_nCountFoundNewDevices = RawData[2];
            }
        }

        /// <summary>
        /// Serializes this object.
        /// </summary>
        /// <returns>The returned string shows the <i>COUNT_FOUND_DEVICES</i>, <i>COUNT_FOUND_NEW_DEVICES</i> as well as
        /// the <i>FunctionState</i>.
        /// </returns>
        public override string ToString()
        {
            return String.Format("CountFoundDevices: {0}; CountFoundNewDevices: {1}; FunctionState: {2}",
                                 m_nCountFoundDevices, m_nCountFoundNewDevices, m_eFunctionState);
        }
    }
}
