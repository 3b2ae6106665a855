/*
 * Holds the inputs for one commissioning worker run: the target device, the database manager, the
 * DALI system kind, the compatibility and partial-commissioning flags, the device communication
 * object and the assignment manager. The constructor sets every field once, and the properties
 * expose them. Only DeviceCommunication also has a setter, so a caller can swap the communication
 * object after the args are built.
 */
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    public partial class CommissionDaliDevicesWorkerArgs
    {
        private IDevice m_device;
        private IDatabaseManager m_databaseManager;
        private EnumDaliSystem m_eDaliSystem;
        private bool m_fCompatibilityMode;
        private bool m_fPartialCommissioning;
        /// <summary>
        /// The only field that can change after construction, through the DeviceCommunication
        /// setter.
        /// </summary>
        private IDeviceCommunication m_deviceCommunication;
        private IDaliAssignmentManager m_daliAssignmentManager;

        public Dratalix.Knx.Ets.Sdk.Project.IDevice Device
        {
            get
            {
                return m_device;
            }
        }
                                
        public IDatabaseManager DatabaseManager
        {
            get
            {
                return m_databaseManager;
            }
        }

        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
        }

        public bool CompatibilityMode
        {
            get
            {
                return m_fCompatibilityMode;
            }
        }

        public bool PartialCommissioning
        {
            get
            {
                return m_fPartialCommissioning;
            }
        }

        public IDeviceCommunication DeviceCommunication
        {
            get
            {
                return m_deviceCommunication;
            }
            // Replaces the communication object that any later reader of these args will get.
            set
            {
                m_deviceCommunication = value;
            }
        }

        public IDaliAssignmentManager DaliAssignmentManager
        {
            get
            {
                return m_daliAssignmentManager;
            }
        }


        /// <summary>
        /// Copies each argument into its matching field as given, with no checks, so null values
        /// are stored unchanged.
        /// </summary>
        public CommissionDaliDevicesWorkerArgs(IDevice _device, IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, bool _fCompatibilityMode, bool _fPartialCommissioning, IDeviceCommunication _deviceCommunication, IDaliAssignmentManager _daliAssignmentManager)
        {
            m_device = _device;
            m_databaseManager = _databaseManager;
            m_eDaliSystem = _eDaliSystem;
            m_fCompatibilityMode = _fCompatibilityMode;
            m_fPartialCommissioning = _fPartialCommissioning;
            m_deviceCommunication = _deviceCommunication;
            m_daliAssignmentManager = _daliAssignmentManager;
        }
    }
}
