/*
 * Wraps the host's medium type and mask version as read-only master-data objects, forwarding each
 * member to the host object kept in RawObject; the base constructor rejects a null host object, so
 * the reads need no null check. Only the mask version's management descriptor is not forwarded and
 * throws NotSupportedException on read.
 */
using Dratalix.Knx.Ets.Sdk.eXtensions;

namespace Dratalix.Knx.Ets.Sdk.MasterData
{
    /// <summary> eXtensions API Adapter for a <c>MediumType</c>.
    /// </summary>
    public class MediumTypeAdapter : DomObjectAdapter, IMediumType
    {
        public MediumTypeAdapter(global::Knx.Ets.Sdk.MasterData.MediumType _mediumType) : base(_mediumType)
        {
            RawObject = _mediumType;
        }

        public global::Knx.Ets.Sdk.MasterData.MediumType RawObject { get; }

        /// <summary>
        /// Read on every access, so values follow the host object instead of being copied at
        /// construction.
        /// </summary>
        public short DomainAddressLength => RawObject.DomainAddressLength;
        public string Name => RawObject.Name;
        public uint Number => RawObject.Number;
        public bool SupportsDomainAddress => RawObject.SupportsDomainAddress;
        public string Text => RawObject.Text;
    }

    /// <summary> eXtensions API Adapter for a <c>MaskVersion</c>.
    /// </summary>
    public class MaskVersionAdapter : DomObjectAdapter, IMaskVersion
    {
        public MaskVersionAdapter(global::Knx.Ets.Sdk.MasterData.MaskVersion _maskVersion) : base(_maskVersion)
        {
            RawObject = _maskVersion;
        }

        public global::Knx.Ets.Sdk.MasterData.MaskVersion RawObject { get; }

        public byte[] MgmtDescriptor01 => throw new System.NotSupportedException();
        public string Name => RawObject.Name;
        public ushort Version => RawObject.Version;
    }
}
