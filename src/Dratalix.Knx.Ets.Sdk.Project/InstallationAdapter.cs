using System.Net;
using Dratalix.Knx.Ets.Sdk.eXtensions;
using Knx.Ets.Sdk;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary>
    /// Adapter for the <see cref="Installation"/> object.
    /// </summary>
    public class InstallationAdapter :
        ProjectRelatedObjectAdapter,
        IInstallation
    {
        private global::Knx.Ets.Sdk.Project.Installation m_installation;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationAdapter"/> class.
        /// </summary>
        /// <param name="_installation">The raw <see cref="global::Knx.Ets.Sdk.Project.Installation"/> object.</param>
        public InstallationAdapter(global::Knx.Ets.Sdk.Project.Installation _installation) : base(_installation)
        {
            // Kept as the concrete type so the properties below can forward to it directly.
            m_installation = _installation;
        }

        /// <summary>
        /// Gets or sets the ip routing latency tolerance.
        /// </summary>
        /// <value>
        /// The ip routing latency tolerance.
        /// </value>
        public ushort IpRoutingLatencyTolerance
        {
            get
            {
                return m_installation.IpRoutingLatencyTolerance;
            }
            set
            {
                m_installation.IpRoutingLatencyTolerance = value;
            }
        }

        /// <summary>
        /// Gets or sets the ip routing backbone key.
        /// </summary>
        /// <value>
        /// The ip routing backbone key.
        /// </value>
        public byte[] IpRoutingBackboneKey
        {
            get
            {
                // The array reference is returned as it comes, with no copy made in this adapter.
                return m_installation.IpRoutingBackboneKey;
            }
            set
            {
                // The array is passed on as it is, with no copy made in this adapter.
                m_installation.IpRoutingBackboneKey = value;
            }
        }

        /// <summary>
        /// Gets or sets the multicast TTL.
        /// </summary>
        /// <value>
        /// The multicast TTL.
        /// </value>
        public ushort MulticastTtl
        {
            get
            {
                return m_installation.MulticastTtl;
            }
            set
            {
                m_installation.MulticastTtl = value;
            }
        }

        /// <summary>
        /// Gets or sets the routing multicast address.
        /// </summary>
        /// <value>
        /// The routing multicast address.
        /// </value>
        public IPAddress RoutingMulticastAddress
        {
            get
            {
                return m_installation.RoutingMulticastAddress;
            }
            set
            {
                m_installation.RoutingMulticastAddress = value;
            }
        }

        /// <summary>
        /// Gets the installation id.
        /// </summary>
        /// <value>
        /// The installation id.
        /// </value>
        public ushort InstallationId => m_installation.InstallationId;

        /// <summary>
        /// Gets or sets the current line.
        /// </summary>
        /// <value>
        /// The current line.
        /// </value>
        public ILine CurrentLine
        {
            // Always returns a new adapter, with no null check on the raw line, unlike
            // BuildingPartAdapter.CurrentLine.
            get
            {
                return new LineAdapter(m_installation.CurrentLine);
            }
            set
            {
                // Null clears the raw line; any non-null value must be a LineAdapter, or the cast
                // throws InvalidCastException.
                m_installation.CurrentLine = ((LineAdapter)value)?.RawObject;
            }
        }

        /// <summary>
        /// Gets the BCU key.
        /// </summary>
        /// <value>
        /// The BCU key.
        /// </value>
        public uint BcuKey => m_installation.BcuKey;

        /// <summary>
        /// Gets the areas.
        /// </summary>
        /// <value>
        /// The areas.
        /// </value>
        public IAreaCollection Areas
        {
            get
            {
                // Wrapped without a null check, so Areas never returns null; each read builds a
                // new adapter.
                return new AreaCollectionAdapter(m_installation.Areas);
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public IProject Parent
        {
            get
            {
                // A new ProjectAdapter on every read, so parents from two reads are not
                // reference-equal.
                return new ProjectAdapter(m_installation.Parent);
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return m_installation.Name;
            }
            set
            {
                m_installation.Name = value;
            }
        }

        /// <summary>
        /// Gets all devices.
        /// </summary>
        /// <value>
        /// All devices.
        /// </value>
        public IDeviceCollection AllDevices
        {
            get
            {
                // The result is a DeviceCollectionAdapter, the only sequence type that
                // BuildingPartAdapter.Link and Unlink accept.
                return new DeviceCollectionAdapter(m_installation.AllDevices);
            }
        }

        /// <summary>
        /// Gets the buildings.
        /// </summary>
        /// <value>
        /// The buildings.
        /// </value>
        public IBuildingPartCollection Buildings
        {
            get
            {
                // Wrapped without a null check, so Buildings never returns null.
                return new BuildingPartCollectionAdapter(m_installation.Buildings);
            }
        }
    }
}
