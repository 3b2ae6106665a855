/*
 * Starts loading devices from a project device list into a CSDevicesCache, the concrete cache
 * class rather than IDevicesCache. The nullable check flag and the optional manufacturer and
 * hardware-type filters match the parameters of IDevicesCache.Init.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;
    using System.Collections.Generic;

    public interface ILoadDevicesFromEtsProjectWorker : IBackgroundWorker, IDisposable, ICanFireDebugMsgEvent
    {
        void DoLoadDevicesFromEtsProjectAsync(
            CSDevicesCache _devicesCache,
            IEnumerable<Dratalix.Knx.Ets.Sdk.Project.IDevice> _liDevices,
            bool? _fnCheckIndividualAddress,
            HashSet<UInt16> _hsSupportedManufacturerIds = null,
            Dictionary<UInt16, HashSet<UInt64>> _dicSupportedHWTypesForManufacturer = null);
    }
}
