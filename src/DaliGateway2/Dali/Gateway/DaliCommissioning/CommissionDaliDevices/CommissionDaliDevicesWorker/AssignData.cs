/*
 * Carries the list of real DALI devices that are to be assigned, together with its count.
 */
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    internal partial class AssignData
    {
        private List<IDaliRealDevice> m_liRealDevicesToAssign;

        public List<IDaliRealDevice> RealDevicesToAssign
        {
            get
            {
                return m_liRealDevicesToAssign;
            }
            set
            {
                m_liRealDevicesToAssign = value;
            }
        }

        public int CountDevices
        {
            get
            {
                // Throws NullReferenceException if RealDevicesToAssign was set to null.
                return m_liRealDevicesToAssign.Count;
            }
        }

        /// <summary>
        /// Starts with an empty list, so CountDevices is 0 rather than failing.
        /// </summary>
        public AssignData()
            : this(new List<IDaliRealDevice>())
        {
        }

        public AssignData(List<IDaliRealDevice> _liRealDevicesToAssign)
            : base()
        {
            // Keeps the caller's list reference, so later changes by the caller show up here.
            m_liRealDevicesToAssign = _liRealDevicesToAssign;
        }
    }
}
