/*
 * Carries what one background load needs from CSDevicesCache to the worker's OnDoWork, as the
 * BackgroundWorker argument: the cache to call back into, the device list and the three filters.
 * Values are set only through the constructors and read through get-only properties, so the args
 * cannot be changed once the run is started.
 */
using System;
using System.Collections.Generic;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    public class CSLoadDevicesFromEtsProjectWorkerArgs
    {
        #region Fields
        /// <summary>
        /// OnDoWork calls this cache for both filtering and filling.
        /// </summary>
        private CSDevicesCache                      m_devicesCache;
        /// <summary>
        /// Stored as given, not copied, and enumerated later on the worker thread, so the
        /// underlying collection must not change while a load runs.
        /// </summary>
        private IEnumerable<IDevice>                m_liDevices;
        private System.Nullable<bool>               m_fnCheckIndividualAddress;
        private HashSet<ushort>                     m_hsSupportedManufacturerIds;
        /// <summary>
        /// Null turns off the hardware-type check in the cache's filter loop; an empty map makes
        /// the load return no devices.
        /// </summary>
        private Dictionary<ushort, HashSet<ulong>>  m_dicSupportedHWTypesForManufacturer;
        #endregion Fields

        #region Properties

        public CSDevicesCache DevicesCache
        {
            get { return m_devicesCache;  }
        }

        public IEnumerable<IDevice> Devices
        {
            get { return m_liDevices;  }
        }

        public System.Nullable<bool> CheckIndividualAddress
        {
            get { return m_fnCheckIndividualAddress;  }
        }

        public HashSet<ushort> SupportedManufacturerIds
        {
            get { return m_hsSupportedManufacturerIds;  }
        }

        public Dictionary<ushort, HashSet<ulong>> SupportedHWTypesForManufacturer
        {
            get { return m_dicSupportedHWTypesForManufacturer;  }
        }
        #endregion Properties

        #region Constructor / Destructor

        /// <summary>
        /// Sets every value to null, including the cache that OnDoWork calls into.
        /// </summary>
        public CSLoadDevicesFromEtsProjectWorkerArgs() :
                    this(null, null, null, null, null)
        {
        }

        public CSLoadDevicesFromEtsProjectWorkerArgs(CSDevicesCache _devicesCache, IEnumerable<IDevice> _liDevices,
                         System.Nullable<bool> _fnCheckIndividualAddress,
                         HashSet<ushort> _hsSupportedManufacturerIds, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer)
        {
            this.m_devicesCache                        = _devicesCache;
            this.m_liDevices                           = _liDevices;
            this.m_fnCheckIndividualAddress             = _fnCheckIndividualAddress;
            this.m_hsSupportedManufacturerIds          = _hsSupportedManufacturerIds;
            this.m_dicSupportedHWTypesForManufacturer  = _dicSupportedHWTypesForManufacturer;
        }
        #endregion Constructor / Destructor
    }
}
