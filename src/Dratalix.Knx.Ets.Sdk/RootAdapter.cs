/*
 * Wraps the ETS root object for the DCA and passes through only the product and presentation
 * languages and the creation of device and network management, whose ETS results come back wrapped
 * in adapters. The constructor rejects a null root with ArgumentNullException, so m_root is never
 * null afterwards. Every other IRoot member throws NotSupportedException when it is called or
 * read, so a caller that reaches one fails at once instead of getting a default value.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk
{
    /// <summary> eXtensions API Adapter for the ETS <c>Root</c>: languages and bus access.
    /// Members the DCA does not use are not passed on.
    /// </summary>
    public class RootAdapter : IRoot
    {
        private readonly global::Knx.Ets.Sdk.Root m_root;

        public RootAdapter(global::Knx.Ets.Sdk.Root _root)
        {
            if (_root == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_root)));

            m_root = _root;
        }

        public global::Knx.Ets.Sdk.Root RawObject => m_root;

        #region IRoot members used by the DCA

        public CultureInfo ProductLanguage => m_root.ProductLanguage;

        public CultureInfo PresentationLanguage => m_root.PresentationLanguage;

        /// <summary>
        /// The device must be a DeviceAdapter so that its ETS device can be handed over; another
        /// IDevice fails the cast with InvalidCastException, and null throws
        /// NullReferenceException. connectionless goes to ETS unchanged.
        /// </summary>
        public IDeviceManagement CreateDeviceManagement(IDevice device, bool connectionless)
        {
            return new DeviceManagementAdapter(m_root.CreateDeviceManagement(((DeviceAdapter)device).RawObject, connectionless));
        }

        /// <summary>
        /// Unlike the device case, a null line gets through: the null-conditional access hands null
        /// on to ETS instead of throwing. A non-null line must still be a LineAdapter.
        /// </summary>
        public INetworkManagement CreateNetworkManagement(ILine line)
        {
            return new NetworkManagementAdapter(m_root.CreateNetworkManagement(((LineAdapter)line)?.RawObject));
        }

        #endregion

        #region IRoot members not used by the DCA

        /// <summary>
        /// Each member in this region throws NotSupportedException. For the properties this happens
        /// on every read, and default arguments such as includeCatalog make no difference.
        /// </summary>
        public uint LicenseDeviceLimit => throw new NotSupportedException();
        public IXmlNamespaceResolver NamespaceResolver => throw new NotSupportedException();
        public bool BackupDatabase(string filename) => throw new NotSupportedException();
        public bool BackupDatabase(FileInfo file) => throw new NotSupportedException();
        public bool BackupDatabase() => throw new NotSupportedException();
        public void CancelPendingOperations() => throw new NotSupportedException();
        public bool ExportProject(string filename, bool includeCatalog = true) => throw new NotSupportedException();
        public bool ExportProject(FileInfo file, bool includeCatalog = true) => throw new NotSupportedException();
        public void InternalizeProductData(string hardwareId) => throw new NotSupportedException();
        public void InternalizeProductData(string sourceProjectId, string hardwareId) => throw new NotSupportedException();
        public bool IsConnectionAvailable(IDevice device) => throw new NotSupportedException();
        public bool NavigateToArea(IArea area) => throw new NotSupportedException();
        public bool NavigateToBuildingPart(IBuildingPart buildingPart) => throw new NotSupportedException();
        public bool NavigateToDevice(IDevice device) => throw new NotSupportedException();
        public bool NavigateToLine(ILine line) => throw new NotSupportedException();
        public bool NavigateToParameterDialog(IDevice device) => throw new NotSupportedException();
        public bool ReadDeviceInfo(IDevice device, bool includeGroupCommunication) => throw new NotSupportedException();
        public void ResetDevice(IDevice device) => throw new NotSupportedException();
        public bool StartOverwritingIndividualAddress(IDevice device, ushort currentAddress) => throw new NotSupportedException();
        public bool StartUnload(IDevice device, bool fullUnload) => throw new NotSupportedException();

        #endregion
    }
}
