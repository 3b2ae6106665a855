/*
 * Adapts the host's hardware-to-program link, its application program and that program's options
 * to the interfaces the rest of the program uses. Each navigation property builds a new adapter
 * around the host object it reaches and turns a missing host object into null. The options adapter
 * is built from the application program itself, because the one forwarded option is read as a
 * member of the host program. Members that are not forwarded throw NotSupportedException when
 * read, so callers may touch only the forwarded ones.
 */
using System;
using System.Collections.Generic;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.eXtensions;
using Dratalix.Knx.Ets.Sdk.MasterData;
using Dratalix.Knx.Ets.Sdk.Product;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary> eXtensions Project API Adapter for the application a device's hardware runs.
    /// Members the DCA does not use are not passed on.
    /// </summary>
    public class Hardware2ProgramAdapter : DomObjectAdapter, IHardware2Program
    {
        /// <summary>
        /// The base constructor throws ArgumentNullException for a null link before RawObject is
        /// set, so RawObject is never null in a constructed adapter.
        /// </summary>
        public Hardware2ProgramAdapter(global::Knx.Ets.Sdk.Product.Hardware2Program _hardware2Program) : base(_hardware2Program)
        {
            RawObject = _hardware2Program;
        }

        public global::Knx.Ets.Sdk.Product.Hardware2Program RawObject { get; }

        /// <summary>
        /// A new adapter is built on each read, so two reads give the same content but different
        /// instances.
        /// </summary>
        public IApplicationProgram ApplicationProgram => RawObject.ApplicationProgram == null ? null : new ApplicationProgramAdapter(RawObject.ApplicationProgram);

        /// <summary>
        /// Each of these throws on read instead of returning a default, so a caller that needs one
        /// of them fails at once rather than acting on an invented value.
        /// </summary>
        public bool NoDownloadWithoutPlugin => throw new NotSupportedException();
        public bool RequiresReImport => throw new NotSupportedException();
        public bool IsBrokenForEditing => throw new NotSupportedException();
        public byte[] CheckSums => throw new NotSupportedException();
        public byte[] LoadedImage => throw new NotSupportedException();

        /// <summary>
        /// Id comes from the DomObjectAdapter base and is the host object's identifier, so the
        /// string form is that identifier.
        /// </summary>
        public override string ToString() => Id;
    }

    /// <summary> eXtensions Project API Adapter for an <c>ApplicationProgram</c>.
    /// </summary>
    public class ApplicationProgramAdapter : DomObjectAdapter, IApplicationProgram
    {
        /// <summary>
        /// As with the link adapter, the base rejects null, so the properties below read RawObject
        /// without checks.
        /// </summary>
        public ApplicationProgramAdapter(global::Knx.Ets.Sdk.Product.ApplicationProgram _applicationProgram) : base(_applicationProgram)
        {
            RawObject = _applicationProgram;
        }

        public global::Knx.Ets.Sdk.Product.ApplicationProgram RawObject { get; }

        public IManufacturer Manufacturer => RawObject.Manufacturer == null ? null : new ManufacturerAdapter(RawObject.Manufacturer);
        public IMaskVersion MaskVersion => RawObject.MaskVersion == null ? null : new MaskVersionAdapter(RawObject.MaskVersion);
        /// <summary>
        /// Returned as the host property gives it, with no copy made in this adapter.
        /// </summary>
        public IEnumerable<byte> ReplacesVersions => RawObject.ReplacesVersions;
        public ushort ApplicationNumber => RawObject.ApplicationNumber;
        /// <summary>
        /// Never null: the options adapter wraps this same host program, which the base has already
        /// checked, and a new one is made on each read.
        /// </summary>
        public IApplicationOptions ApplicationProgramOptions => new ApplicationOptionsAdapter(RawObject);
        public byte ApplicationVersion => RawObject.ApplicationVersion;
        public string Fingerprint => RawObject.Fingerprint;
    }

    /// <summary> eXtensions Project API Adapter for the options of an <c>ApplicationProgram</c>.
    /// Options the DCA does not use are not passed on.
    /// </summary>
    public class ApplicationOptionsAdapter : IApplicationOptions
    {
        /// <summary>
        /// The program whose flags are read; the option is looked up on it at each read, so a
        /// change on the host program shows on the next read.
        /// </summary>
        private readonly global::Knx.Ets.Sdk.Product.ApplicationProgram m_applicationProgram;

        public ApplicationOptionsAdapter(global::Knx.Ets.Sdk.Product.ApplicationProgram _applicationProgram)
        {
            m_applicationProgram = _applicationProgram;
        }

        /// <summary>
        /// The only option forwarded; every other member of this adapter throws
        /// NotSupportedException on read.
        /// </summary>
        public bool SupportsExtendedMemoryServices => m_applicationProgram.SupportsExtendedMemoryServices;
        public bool LegacyProxyCommunicationObjects => throw new NotSupportedException();
        public bool DeviceInfoIgnoreLoadedState => throw new NotSupportedException();
        public bool DeviceCompareAllowCompatibleManufacturerId => throw new NotSupportedException();
        public bool PartialDownloadOnlyVisibleParameters => throw new NotSupportedException();
        public bool LineCoupler0912NewProgrammingStyle => throw new NotSupportedException();
        public bool? Comparable => throw new NotSupportedException();
        public bool? Reconstructable => throw new NotSupportedException();
        public string DownloadInactiveParameters => throw new NotSupportedException();
        public bool SupportsExtendedPropertyServices => throw new NotSupportedException();
        public bool SupportsIpSystemBroadcast => throw new NotSupportedException();
        public uint MaxRoutingApduLength => throw new NotSupportedException();
        public bool NotLoadable => throw new NotSupportedException();
        public bool LegacyPatchManufacturerIdInTaskSegment => throw new NotSupportedException();
        public bool MasterResetOnCRCMismatch => throw new NotSupportedException();
        public bool DeviceInfoIgnoreRunState => throw new NotSupportedException();
        public bool PromptBeforeFullDownload => throw new NotSupportedException();
        public bool LegacyKeepObjectTableGaps => throw new NotSupportedException();
        public bool LegacyNoSupportOfUndoDelete => throw new NotSupportedException();
        public bool PreferPartialDownload => throw new NotSupportedException();
        public bool EasyControlModeStyle => throw new NotSupportedException();
        public bool ObjectTableLengthAlwaysOne => throw new NotSupportedException();
        public TextParameterEncodingSelector TextParameterEncodingSelector => throw new NotSupportedException();
        public string TextParameterEncoding => throw new NotSupportedException();
        public bool TextParameterZeroTerminate => throw new NotSupportedException();
        public string ParameterByteOrder => throw new NotSupportedException();
        public bool LegacyNoPartialDownload => throw new NotSupportedException();
        public bool LegacyNoMemoryWriteVerify => throw new NotSupportedException();
        public bool LegacyNoOptimisticWrite => throw new NotSupportedException();
        public bool LegacyNoPropertyWriteErrors => throw new NotSupportedException();
        public bool LegacyNoBackgroundDownload => throw new NotSupportedException();
        public bool LegacyDoNotCheckManufacturer => throw new NotSupportedException();
        public bool LegacyAlwaysReloadOnCoVisibilityChange => throw new NotSupportedException();
        public bool LegacyNeverReloadOnCoVisibilityChange => throw new NotSupportedException();
        public bool LegacyAllowPartialDownloadOnAp2Mismatch => throw new NotSupportedException();
        public bool HasCustomerAdjustableParameters => throw new NotSupportedException();
    }
}
