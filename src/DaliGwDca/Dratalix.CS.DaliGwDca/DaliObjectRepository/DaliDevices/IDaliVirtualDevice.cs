using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// interface for all virtual devices. are smallUnknown, smallLightGroup and smallMixed.
    /// loaded from database and from ets project.
    /// mostly used by managers.
    /// </summary>
    public interface IDaliVirtualDevice
        : IDaliBaseDevice
    {
        /// <summary>
        /// return category of device e.g. single device or group
        /// see enum EnumDaliDeviceCategory for info
        /// </summary>
        EnumDaliDeviceCategory DaliDeviceCategory { get; }

        /// <summary>
        /// returns true if a DaliRealDevice is assigned
        /// </summary>
        bool IsAssigned { get; }

        /// <summary>
        /// send a commissioning scan from virtual device with broadcast address.
        /// the method waits until busy, so this is syncron.
        /// </summary>
        void Commission();
    }
}
