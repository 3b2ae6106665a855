namespace Dratalix.CS.DaliGwDca
{
    using System;
    using Exceptions;

    /// <summary>
    /// The class <see cref="DeviceParameterSettings" />.
    /// Defines the properties, which reflect the global device communication parameters which are visible at the settings tab in the ETS.
    /// The number of device parameters depends of the values below and the included parameter types <c>DALI1</c> or <c>DALI2</c>.
    /// Additional settings for commissioning DALI 2 devices.
    /// </summary>
    public class DeviceParameterSettings : DeviceParameterDaliSystemBase, IDeviceParameterSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceParameterSettings"/> class.
        /// </summary>
        /// <param name="_parameterManager">The provided instance of <see cref="IParameterManager" />.</param>
        /// <param name="_nSystemNumber">The system number to create the parameter id with. This could be <c>DALI 1</c> or <c>DALI 2</c>.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="_parameterManager"/> is null.</exception>
        public DeviceParameterSettings(IParameterManager _parameterManager, UInt32 _nSystemNumber)
            : base(_parameterManager, _nSystemNumber, DbConst.nPARA_ID_SYSTEM_OFFSET)
        {
        }

        /// <summary>
        /// Gets or sets a flag, which defines if it is allowed to assigned a DALI device to multiple DALI addresses.
        /// </summary>
        /// <value><c>true</c> if multiple assignment is allowed, otherwise <c>false</c>.</value>
        /// <remarks>
        /// This property does NOT check for valid. It is up to the caller to check this.
        /// </remarks>
        public bool FlagAllowMultiAssign
        {
            // No value is cached: every read goes to the database and throws
            // EtsDatabaseParameterExcpetion when the value is missing.
            get
            {
                return GetFlagAllowMultiAssign();
                
            }

            // The value is written at once, and a failed write throws instead of being ignored.
            set
            {
                SetFlagAllowMultiAssign(value);
            }
        }

        /// <summary>
        /// Gets or sets a flag, which defines if it is possible to search for DALI devices during their initialization.
        /// </summary>
        /// <value><c>true</c> if brightness device search during device initialization is possible, otherwise <c>false</c>.</value>
        /// <remarks>
        /// This property does NOT check for valid. It is up to the caller to check this.
        /// </remarks>
        public bool FlagBrightnessDeviceSearch
        {
            // The same read rules apply to all flag properties of this class.
            get
            {
                return GetFlagBrightnessDeviceSearch();
            }

            set
            {
                SetFlagBrightnessDeviceSearch(value);
            }
        }
        
        /// <summary>
        /// Gets or sets a flag, which defines the Compatibility mode for DALI 2 devices.
        /// </summary>
        /// <value><c>true</c> if Compatibility mode for DALI2 devices is enabled, otherwise <c>false</c>.</value>
        /// <remarks>
        /// This property does NOT check for valid. It is up to the caller to check this.
        /// </remarks>
        public bool FlagCompatibilityMode
        {
            // Reads the value for the system number given at construction, so DALI 1 and DALI 2
            // settings are kept apart.
            get
            {
                return GetFlagCompatiblityMode();

            }

            set
            {
                SetFlagCompatiblityMode(value);
            }
        }

        /// <summary>
        /// Gets or sets a flag, which defines if it is possible to partial commissioning DALI devices during their initialization.
        /// </summary>
        /// <value><c>true</c> if partial commissioning during device initialization is possible, otherwise <c>false</c>.</value>
        /// <remarks>
        /// This property does NOT check for valid. It is up to the caller to check this.
        /// </remarks>
        public bool FlagPartialCommissioning
        {
            // A missing database value surfaces here as an exception, never as false.
            get
            {
                return GetFlagPartialCommissioning();
            }

            set
            {
                SetFlagPartialCommissioning(value);
            }
        }

        /// <summary>
        /// Gets or sets a flag, which defines if the projected device name is used or not.
        /// </summary>
        /// <value><c>true</c> if the projected device name is used, otherwise <c>false</c>.</value>
        /// <remarks>
        /// This property does NOT check for valid. It is up to the caller to check this.
        /// </remarks>
        public bool FlagUseProjectedName
        {
            // Each get and set is a separate database round trip, so read the flag once when it is
            // used in a loop.
            get
            {
                return GetFlagUseProjectedName();
            }

            set
            {
                SetFlagUseProjectedName(value);
            }
        }

        #region private used methods to get/set the needed device database parameter values
        /// <summary>
        /// Gets a flag, which defines if it is allowed to assigned a DALI device to multiple DALI addresses.
        /// </summary>
        /// <returns><c>true</c> if multiple assignment is allowed, otherwise <c>false</c>.</returns>
        private bool GetFlagAllowMultiAssign()
        {
            // Get the parameter id and read the parameter value from the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_ALLOW_MULTI_ASSIGN);
            // A null result means no value could be read for this id. It is treated as an error,
            // not as an unset flag.
            Byte? u8Value = Parameters.GetParameterValueUInt08(nId);
            if (u8Value == null)
            {
                // The exception carries the id, so the failing parameter can be identified.
                throw new EtsDatabaseParameterExcpetion(nId);
            }

            // Convert.ToBoolean treats 0 as false and any non-zero byte as true, so 1 and 255 both
            // read as true.
            return Convert.ToBoolean(u8Value.Value);
        }

        /// <summary>
        /// Sets a flag, which defines if it is allowed to assigned a DALI device to multiple DALI addresses.
        /// </summary>
        /// <param name="_fFlag">The flag which specifies if multiple assignment is allowed or not.</param>
        private void SetFlagAllowMultiAssign(bool _fFlag)
        {
            // Get the parameter id and write the parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_ALLOW_MULTI_ASSIGN);
            // Convert.ToByte maps true to 1 and false to 0, so only 0 or 1 is ever written for
            // this flag.
            Byte u8Value = Convert.ToByte(_fFlag);
            // The write reports failure by returning false, and that becomes an exception here.
            if (!Parameters.SetParameterValueUInt08(u8Value, nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }

        /// <summary>
        /// Gets a flag, which defines if it is possible to search for DALI devices during their initialization.
        /// </summary>
        /// <returns><c>true</c> if brightness device search during device initialization is possible, otherwise <c>false</c>.</returns>
        private bool GetFlagBrightnessDeviceSearch()
        {
            // Get the parameter id and read the parameter value from the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_BRIGHTNESS_DEVICE_SEARCH);
            // Same null-check rule as the multi-assign flag: a missing value throws rather than
            // defaulting.
            Byte? u8Value = Parameters.GetParameterValueUInt08(nId);
            if (u8Value == null)
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        
            // Any non-zero stored byte reads as true.
            return Convert.ToBoolean(u8Value.Value);
        }

        /// <summary>
        /// Sets a flag, which defines if it is possible to search for DALI devices during their initialization.
        /// </summary>
        /// <param name="_fFlag">The flag which specifies if brightness device search is possible or not.</param>
        private void SetFlagBrightnessDeviceSearch(bool _fFlag)
        {
            // Get the parameter id and write the parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_BRIGHTNESS_DEVICE_SEARCH); 
            // Only 0 or 1 is written.
            Byte u8Value = Convert.ToByte(_fFlag);
            if (!Parameters.SetParameterValueUInt08(u8Value, nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }

        /// <summary>
        /// Gets a flag, which defines the Compatibility mode for DALI 2 devices.
        /// </summary>
        /// <returns><c>true</c> if Compatibility mode for DALI2 devices is enabled, otherwise <c>false</c>.</returns>
        private bool GetFlagCompatiblityMode()
        {
            // Get the parameter id and read the parameter value from the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_COMPATIBILITY_MODE);
            // The compatibility flag follows the same read rule; a missing value throws.
            Byte? u8Value = Parameters.GetParameterValueUInt08(nId);
            if (u8Value == null)
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        
            return Convert.ToBoolean(u8Value.Value);
        }

        /// <summary>
        /// Sets a flag, which defines if the Compatibility mode for DALI 2 devices is enabled.
        /// </summary>
        /// <param name="_fFlag"><c>true</c> if the Compatibility is enabled, otherwise <c>false</c>.</param>
        private void SetFlagCompatiblityMode(bool _fFlag)
        {
            // Get the parameter id and write the parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_COMPATIBILITY_MODE); 
            // true becomes 1 and false becomes 0.
            Byte u8Value = Convert.ToByte(_fFlag);
            if (!Parameters.SetParameterValueUInt08(u8Value, nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }

        /// <summary>
        /// Gets a flag, which defines if it is possible to partial commissioning DALI devices during their initialization.
        /// </summary>
        /// <returns><c>true</c> if partial commissioning during device initialization is possible, otherwise <c>false</c>.</returns>
        private bool GetFlagPartialCommissioning()
        {
            // Get the parameter id and read the parameter value from the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_PARTIAL_COMMISSIONING);
            // A null value throws, so callers never see a silent false for an unreadable
            // parameter.
            Byte? u8Value = Parameters.GetParameterValueUInt08(nId);
            if (u8Value == null)
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        
            return Convert.ToBoolean(u8Value.Value);
        }

        /// <summary>
        /// Sets a flag, which defines if it is possible to partial commissioning DALI devices during their initialization.
        /// </summary>
        /// <param name="_fFlag">The flag which specifies if partial commissioning is possible or not.</param>
        private void SetFlagPartialCommissioning(bool _fFlag)
        {
            // Get the parameter id and write the parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_PARTIAL_COMMISSIONING); 
            // Only 0 or 1 is written.
            Byte u8Value = Convert.ToByte(_fFlag);
            if (!Parameters.SetParameterValueUInt08(u8Value, nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }

        /// <summary>
        /// Gets a flag, which defines if the projected device name is used or not.
        /// </summary>
        /// <returns><c>true</c> if the projected device name is used, otherwise <c>false</c>.</returns>
        private bool GetFlagUseProjectedName()
        {
            // Get the parameter id and read the parameter value from the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_USE_PROJECTED_NAME);
            // Same rule: an unreadable value throws instead of returning false.
            Byte? u8Value = Parameters.GetParameterValueUInt08(nId);
            if (u8Value == null)
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        
            return Convert.ToBoolean(u8Value.Value);
        }

        /// <summary>
        /// Sets a flag, which defines if the projected device name is used or not.
        /// </summary>
        /// <param name="_fFlag">The flag which specifies if the projected devices name is used or not.</param>
        private void SetFlagUseProjectedName(bool _fFlag)
        {
            // Get the parameter id and write the parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_USE_PROJECTED_NAME); 
            // true becomes 1 and false becomes 0.
            Byte u8Value = Convert.ToByte(_fFlag);
            if (!Parameters.SetParameterValueUInt08(u8Value, nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }
    #endregion

        /// <summary>
        /// Resets all flags to its default values.
        /// </summary>
        /// <remarks>The properties design is based a the old class "SettingsInfo" and the unmanged shelionsDaliHal.dll (GWG062003A001).</remarks>
        public void ResetToDefault()
        {
            // Set all flags to default
            SetFlagAllowMultiAssignToDefault();
            // The flags are reset one at a time, and each call throws on failure. If one fails,
            // the flags before it are already reset and the ones after it keep their old values.
            SetFlagBrightnessDeviceSearchToDefault();
            SetFlagCompatibilityModeToDefault();
            SetFlagPartialCommissioningToDefault();
            SetFlagUseProjectedNameToDefault();
        }

        #region private used methods to set the needed device database parameter values to their default value
        /// <summary>
        /// Sets the flag, which defines if it is allowed to assigned a DALI device to multiple DALI addresses to its default value.
        /// </summary>
        public void SetFlagAllowMultiAssignToDefault()
        {
            // Get the parameter id and write the default parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_ALLOW_MULTI_ASSIGN);
            // SetParameterDefaultValue signals failure by returning false. That is turned into an
            // exception carrying the id.
            if (!Parameters.SetParameterDefaultValue(nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }

        /// <summary>
        /// Sets the flag, which defines if it is possible to search for DALI devices during their initialization to its default value.
        /// </summary>
        public void SetFlagBrightnessDeviceSearchToDefault()
        {
            // Get the parameter id and write the default parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_BRIGHTNESS_DEVICE_SEARCH);
            // As above, a failed reset throws and stops ResetToDefault before the remaining flags.
            if (!Parameters.SetParameterDefaultValue(nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }

        /// <summary>
        /// Sets the flag, which defines the Compatibility mode for DALI 2 devices to its default value.
        /// </summary>
        public void SetFlagCompatibilityModeToDefault()
        {
            // Get the parameter id and write the default parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_COMPATIBILITY_MODE);
            // A failed reset throws here.
            if (!Parameters.SetParameterDefaultValue(nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }

        /// <summary>
        /// Sets the flag, which defines if it is possible to partial commissioning DALI devices during their initialization to its default value.
        /// </summary>
        public void SetFlagPartialCommissioningToDefault()
        {
            // Get the parameter id and write the default parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_PARTIAL_COMMISSIONING);
            // A failed reset throws here.
            if (!Parameters.SetParameterDefaultValue(nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }

        /// <summary>
        /// Sets the flag, which defines if the projected device name is used or not to its default value.
        /// </summary>
        public void SetFlagUseProjectedNameToDefault()
        {
            // Get the parameter id and write the default parameter value into the database
            UInt32 nId = GetParameterId(DbConst.nPARA_ID_SETTING_FLAG_USE_PROJECTED_NAME);
            // This is the last step of ResetToDefault. If it throws, all other flags are already
            // at their defaults.
            if (!Parameters.SetParameterDefaultValue(nId))
            {
                throw new EtsDatabaseParameterExcpetion(nId);
            }
        }
        #endregion
    }
}
