/*
 * A read-only set of options attached to an application program that covers download,
 * verification, text parameter encoding, byte order and many legacy behaviours. Most members are
 * bool, but Comparable and Reconstructable are nullable, so each of them can be unset as well as
 * true or false.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using Common.Types.Enumerations;

public interface IApplicationOptions
{
    bool LegacyProxyCommunicationObjects { get; }

    bool DeviceInfoIgnoreLoadedState { get; }

    bool DeviceCompareAllowCompatibleManufacturerId { get; }

    bool PartialDownloadOnlyVisibleParameters { get; }

    bool LineCoupler0912NewProgrammingStyle { get; }

    bool? Comparable { get; }
    bool? Reconstructable { get; }

    /// <summary>
    /// This is a string rather than a bool, so its possible values are not limited to two.
    /// </summary>
    string DownloadInactiveParameters { get; }

    bool SupportsExtendedMemoryServices { get; }

    bool SupportsExtendedPropertyServices { get; }

    bool SupportsIpSystemBroadcast { get; }

    /// <summary>
    /// This is a uint here, while IDevice exposes MaxRoutingApduLength as a ushort, so copying this
    /// value to that type needs a narrowing conversion.
    /// </summary>
    uint MaxRoutingApduLength { get; }

    bool NotLoadable { get; }

    bool LegacyPatchManufacturerIdInTaskSegment { get; }

    bool MasterResetOnCRCMismatch { get; }

    bool DeviceInfoIgnoreRunState { get; }

    bool PromptBeforeFullDownload { get; }

    bool LegacyKeepObjectTableGaps { get; }

    bool LegacyNoSupportOfUndoDelete { get; }

    bool PreferPartialDownload { get; }

    bool EasyControlModeStyle { get; }

    bool ObjectTableLengthAlwaysOne { get; }

    TextParameterEncodingSelector TextParameterEncodingSelector { get; }

    string TextParameterEncoding { get; }

    bool TextParameterZeroTerminate { get; }

    /// <summary>
    /// The byte order is given as a string rather than an enum, so callers have to compare text.
    /// </summary>
    string ParameterByteOrder { get; }

    bool LegacyNoPartialDownload { get; }

    bool LegacyNoMemoryWriteVerify { get; }

    bool LegacyNoOptimisticWrite { get; }

    bool LegacyNoPropertyWriteErrors { get; }

    bool LegacyNoBackgroundDownload { get; }

    bool LegacyDoNotCheckManufacturer { get; }

    bool LegacyAlwaysReloadOnCoVisibilityChange { get; }

    bool LegacyNeverReloadOnCoVisibilityChange { get; }

    bool LegacyAllowPartialDownloadOnAp2Mismatch { get; }

    bool HasCustomerAdjustableParameters { get; }
}
