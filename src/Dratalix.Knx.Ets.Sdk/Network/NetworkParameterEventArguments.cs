/*
 * Holds one network-parameter notification as an EventArgs with no setters: source and target
 * addresses, object type, property id, a system flag and two byte arrays. Values are set only
 * through the constructors. These take the values one by one, copy them from another instance of
 * this class, or copy them from the wrapped library's argument type. NetworkManagementAdapter uses
 * that last form to re-raise its event.
 */
using System;
using Knx.Ets.Sdk.Network;

namespace Dratalix.Knx.Ets.Sdk.Network
{
    public class NetworkParameterEventArguments : EventArgs
    {
        #region attributes
        
        private ushort m_wSourceAddress;
        private ushort m_wTargetAddress;
        private ushort	m_wObjectType;
        private ushort	m_wPropertyId;
        private byte[] m_baTestInfo;
        private bool m_fIsSystem;
        private byte[] m_baTestResult;
        
        #endregion
        
        #region constructors
        
        /// <summary>
        /// Defaults use empty arrays rather than null. On an instance built this way, TestInfo and
        /// TestResult can be read without a null check.
        /// </summary>
        public NetworkParameterEventArguments() : this(0, 0, 0, 0, new byte[]{}, false, new byte[]{})
        {
        }
        
        /// <summary>
        /// The arrays are stored by reference, not copied, so later changes to the caller's arrays
        /// show through TestInfo and TestResult.
        /// </summary>
        public NetworkParameterEventArguments(ushort _wSourceAddress, ushort _wTargetAddress, ushort	_wObjectType, ushort _wPropertyId, byte[] _baTestInfo, bool _fIsSystem, byte[] _baTestResult)
        {
            this.m_wSourceAddress = _wSourceAddress;
            this.m_wTargetAddress = _wTargetAddress;
            this.m_wObjectType = _wObjectType;
            this.m_wPropertyId = _wPropertyId;
            this.m_baTestInfo = _baTestInfo;
            this.m_fIsSystem = _fIsSystem;
            this.m_baTestResult = _baTestResult;
        }
        
        /// <summary>
        /// The copy shares the source's two arrays; only the scalar fields are independent. A null
        /// source throws NullReferenceException while the arguments are read.
        /// </summary>
        public NetworkParameterEventArguments(NetworkParameterEventArguments _eventArgs) : this(_eventArgs.SourceAddress, _eventArgs.TargetAddress, _eventArgs.ObjectType, _eventArgs.PropertyId, _eventArgs.TestInfo, _eventArgs.IsSystem, _eventArgs.TestResult)
        {
        }
        
        /// <summary>
        /// global:: keeps Knx from resolving to Dratalix.Knx here, so this overload accepts the
        /// wrapped library's type rather than this class.
        /// </summary>
        public NetworkParameterEventArguments(global::Knx.Ets.Sdk.Network.NetworkParameterEventArguments _eventArgs) : this(_eventArgs.SourceAddress, _eventArgs.TargetAddress, _eventArgs.ObjectType, _eventArgs.PropertyId, _eventArgs.TestInfo, _eventArgs.IsSystem, _eventArgs.TestResult)
        {
        }

        #endregion
        
        #region public properties
        
        public ushort SourceAddress
        {
            get
            {
                return this.m_wSourceAddress;
            }
        }
        public ushort TargetAddress
        {
            get
            {
                return this.m_wTargetAddress;
            }
        }
        public ushort ObjectType
        {
            get
            {
                return this.m_wObjectType;
            }
        }
        public ushort PropertyId
        {
            get
            {
                return this.m_wPropertyId;
            }
        }
        public byte[] TestInfo
        {
            get
            {
                return this.m_baTestInfo;
            }
        }
        public bool IsSystem
        {
            get
            {
                return this.m_fIsSystem;
            }
        }
        public byte[] TestResult
        {
            get
            {
                return this.m_baTestResult;
            }
        }
        
        #endregion
    }
}
