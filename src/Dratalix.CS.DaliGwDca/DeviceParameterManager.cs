namespace Dratalix.CS.DaliGwDca
{
    using System;
    using Base.Pattern;
    using Events;
    using Dratalix.Knx.Ets.Sdk.Project;

    /// <summary>
    /// The class <see cref="DeviceParameterManager" />.
    /// The main entry point of the database work.
    /// Define methods for the work with information stored in the database and related to the device parameters. 
    /// </summary>
    public class DeviceParameterManager : DisposableBase, IDeviceParameterManager, ICanFireDebugMsgEvent
    {
        #region fields
        private IParameterManager m_parameterManager = null;
        #endregion fields

        /// <summary>
        /// Gets the instance of <see cref="IDeviceParameterGlobal" />.
        /// </summary>
        /// <value>
        /// The object for the work with global device parameters plus some DALI 2 device parameters.
        /// </value>
        public IDeviceParameterGlobal Global
        {
            // Each access creates a new DeviceParameterGlobal, so two reads give two separate
            // objects over the same parameter manager.
            get
            {
                // Gets an instance of the class "DeviceParameterGlobal".      
                return GetGlobal();
            }
        }

        /// <summary>
        /// Gets the instance of <see cref="IParameterManager" />.
        /// </summary>
        /// <value>
        /// The object for the work with ALL device parameters.
        /// </value>
        public IParameterManager Parameters
        {
            get
            {
                // Returns null after Dispose, because disposing clears the field.
                return m_parameterManager;
            }
        }
    
        #region events
        /// <summary>
        /// Occurs when a debug message is sent.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion events

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceParameterManager" /> class.
        /// </summary>
        /// <param name="_parameterManager">The provided instance of <see cref="IParameterManager" />.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="_parameterManager"/> is null.</exception>
        public DeviceParameterManager(IParameterManager _parameterManager)
        {
            // Checks for exceptional cases
            if (_parameterManager == null)
            {
                // Construction stops here, so a live instance always starts with a non-null
                // parameter manager.
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_parameterManager)));
            }

            // Store the value
            this.m_parameterManager = _parameterManager;

            // Init must follow the assignment above: registration returns early while the field is
            // still null, and then no handler would be attached.
            Init();
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the managed resource.
        /// </summary>
        /// <param name="_fDisposing">Set to <c>true</c> to release the managed resources, otherwise <c>false</c> to release only the unmanaged resources.</param>
        protected override void Dispose(bool _fDisposing)
        {
            // A second Dispose call returns here, so the parameter manager is never disposed
            // twice.
            if (this.Disposed)
            {
                // It is an important part of a disposable object to be able to re-throw an ObjectDisposedException when a disposed object is accessed.
                return;
            }

            // Handlers are removed before the manager is disposed and the field cleared; after the
            // field is null, unregistering returns without detaching anything.
            if (_fDisposing)
            {
                // Unhook events for all direct properties
                UnregisterEventHandlerOfMembers();

                if (this.m_parameterManager != null)
                {
                    // This instance owns the manager passed to the constructor: disposing it
                    // disposes that manager too, so the caller must not keep using it.
                    this.m_parameterManager.Dispose();
                    this.m_parameterManager = null;
                }
            }

            // Call the parent dispose method
            base.Dispose(_fDisposing);
        }

        /// <summary>
        /// Gets an new instance of the class <see cref="DeviceParameterGlobal" />.
        /// </summary>
        /// <returns>Returns an instance of <see cref="IDeviceParameterGlobal" />.</returns>
        private IDeviceParameterGlobal GetGlobal()
        {
            // Get an instance of the class "DeviceParameterGlobal".      
            return new DeviceParameterGlobal(this.m_parameterManager);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Init()
        {
            // Register event handler
            RegisterEventHandlerOfMembers();
        }

        /// <summary>
        /// Register event handler of members.
        /// </summary>
        private void RegisterEventHandlerOfMembers()
        {
            if (this.m_parameterManager == null)
            {
                return;
            }

            // Remove event handler
            UnregisterEventHandlerOfMembers();

            // The removal just before this line means repeated registration still leaves exactly
            // one subscription. Removing a handler that is not attached does nothing.
            this.m_parameterManager.DebugMessageEvent += OnDebugMessageEvent;
        }

        /// <summary>
        /// Unregister event handler of members.
        /// </summary>
        private void UnregisterEventHandlerOfMembers()
        {
            if (this.m_parameterManager == null)
            {
                return;
            }

            this.m_parameterManager.DebugMessageEvent -= OnDebugMessageEvent;
        }

        /// <summary>
        /// Determines whether the device has addressing for DALI groups and single DALI devices (Central Control)
        /// </summary>
        /// <param name="_eDaliSystem">The <see cref="EnumDaliSystem" /> to check for.</param>
        /// <returns>Returns <c>true</c> if the device has addressing for DALI groups and single DALI devices(Central Control), otherwise <c>false</c>.</returns>
        public bool HasAddressingForCentralControl(EnumDaliSystem _eDaliSystem)
        {
            // Get an instance of the class "DeviceParameterDaliSystem", and get the addressing from there      
            return GetDaliSystem(_eDaliSystem).Addressing == EnumAddressing.CentralControl;
        }

        /// <summary>
        /// Gets the has addressing flags.
        /// </summary>
        /// <param name="_eDaliSystem">The dali system to get the flags for.</param>
        /// <param name="_fHasAddressingForDaliGroups">if set to <c>true</c>, the system selected with the parameter _eDaliSystem has group assignments (Central Control or Groups only mode).</param>
        /// <param name="_fHasAddressingForDaliSingleDevices">if set to <c>true</c>, the system selected with the parameter _eDaliSystem has single DALI device assignments (Central Control or Devices only).</param>
        public void GetHasAddressingFlags(EnumDaliSystem _eDaliSystem, out bool _fHasAddressingForDaliGroups, out bool _fHasAddressingForDaliSingleDevices)
        {
            // GetDaliSystem builds a new object and subscribes a handler on every call, so the
            // addressing is read only once here.
            EnumAddressing eAddressing = GetDaliSystem(_eDaliSystem).Addressing;

            // Examples: GroupControl16AndDeviceControl sets both flags true. DeviceControl sets
            // groups false and devices true. CentralControl sets both false.
            _fHasAddressingForDaliGroups = DbHelper.AddressingHasGroupControl(eAddressing);
            _fHasAddressingForDaliSingleDevices = DbHelper.AddressingHasDeviceControl(eAddressing);
        }

        /// <summary>
        /// Gets the dali system from module instance.
        /// </summary>
        /// <param name="_mi">The given module instance.</param>
        public EnumDaliSystem GetDaliSystemFromModuleInstance(IModuleInstance _mi)
        {
            // Checks for exceptional cases
            if (_mi == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_mi)));
            }

            // Dali1 is the result whenever the first valid parameter id is below the divider.
            EnumDaliSystem eDaliSystem = EnumDaliSystem.Dali1;
            const uint cnSystemNumberDividerAddressingDali1and2 = 120010;
            // Parameters is the same object as the field, so this throws if the manager was
            // already disposed.
            uint nParaIdOfFirstModuleParameterInstanceRefWithValidParaId = this.Parameters.GetParaIdOfFirstModuleParameterInstanceRefWithValidParaId(_mi);
            // The boundary belongs to DALI 2: an id of 120009 gives Dali1, while 120010 or higher
            // gives Dali2.
            if (nParaIdOfFirstModuleParameterInstanceRefWithValidParaId >= cnSystemNumberDividerAddressingDali1and2)
            {
                // DALI 2
                eDaliSystem = EnumDaliSystem.Dali2;
            }

            return eDaliSystem;
        }

        /// <summary>
        /// Gets an instance of <see cref="DeviceParameterDaliSystem" />.
        /// </summary>
        /// <param name="_eDaliSystem">The wanted DALI system.</param>
        public IDeviceParameterDaliSystem GetDaliSystem(EnumDaliSystem _eDaliSystem)
        {
            // Get an instance of the class "DeviceParameterDaliSystem".      
            DeviceParameterDaliSystem dpds = new DeviceParameterDaliSystem(this.m_parameterManager, (uint)_eDaliSystem);

            // Register event handler
            dpds.DebugMessageEvent += OnDebugMessageEvent;

            // The enum value is passed as the system number. The returned object holds this
            // manager's handler for its whole lifetime, because nothing shown removes it.
            return dpds;
        }

        /// <summary>
        /// Fires the <see cref="DebugMessageEvent"/> for the specified <paramref name="e"/>.
        /// </summary>
        /// <param name="e">The <see cref="DebugMessageEventArgs"/> instance containing the event data.</param>
        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // The delegate is read once, so a subscriber leaving between the check and the call
            // cannot cause a null invoke. With no subscribers, nothing happens.
            this.DebugMessageEvent?.Invoke(this, e);
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        /// <summary>
        /// Called on OnDebugMessageEvent.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event information.</param>
        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
        }
    }
}
