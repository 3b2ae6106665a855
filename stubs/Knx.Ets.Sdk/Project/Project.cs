// Stand-in for the ETS SDK (Knx.Ets.Sdk.Project): a plain in-memory ETS project with its installation,
// areas, lines, building parts and add-in data. ETS is the host and is not here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Knx.Ets.Sdk.MasterData;

namespace Knx.Ets.Sdk.Project
{
    public class Project : ProjectRelatedObject
    {
        public Project(string _sName)
        {
            Name = _sName;
            DefaultInstallation = new Installation(this);
            AddinData = new AddinDataCollection(this);
            ImportDate = LastModified = DateTime.Now;
        }

        public static uint MaxNameLength => 255;

        public Installation DefaultInstallation { get; }
        public Root Parent => Root.Instance;
        public DateTime ProjectStart { get; set; }
        public DateTime ProjectEnd { get; set; }
        public string ProjectPassword { get; set; }
        public string ProjectNumber { get; set; }
        public ushort ProjectId { get; set; }
        public string Name { get; set; }
        public DateTime LastModified { get; internal set; }
        public DateTime ImportDate { get; }
        public bool Hide16BitGroupsFromLegacyPlugins { get; set; }
        public string ContractNumber { get; set; }
        public string Comment { get; set; }
        public AddinDataCollection AddinData { get; }

        public override Installation ParentInstallation => DefaultInstallation;
        public override Project ParentProject => this;
    }

    public class Installation : ProjectRelatedObject
    {
        public Installation(Project _project)
        {
            Parent = _project;
            Areas = new AreaCollection(this);
            AllDevices = new DeviceCollection(this);
            Buildings = new BuildingPartCollection(this, null);
        }

        public ushort IpRoutingLatencyTolerance { get; set; } = 2000;
        public byte[] IpRoutingBackboneKey { get; set; }
        public ushort MulticastTtl { get; set; } = 16;
        public IPAddress RoutingMulticastAddress { get; set; } = IPAddress.Parse("224.0.23.12");
        public ushort InstallationId { get; set; }
        public Line CurrentLine { get; set; }
        public uint BcuKey { get; set; } = uint.MaxValue;
        public AreaCollection Areas { get; }
        public Project Parent { get; }
        public string Name { get; set; }
        public DeviceCollection AllDevices { get; }
        public BuildingPartCollection Buildings { get; }

        public override Installation ParentInstallation => this;
    }

    public class AreaCollection : DomCollection<Area>
    {
        public AreaCollection(Installation _installation)
        {
            Parent = _installation;
        }

        public Installation Parent { get; }

        public Area this[ushort _nAddress] => m_liItems.FirstOrDefault(a => a.Address == _nAddress);

        public Area Add(string _sName, ushort _nAddress)
        {
            return AddItem(new Area(this) { Name = _sName, Address = _nAddress });
        }
    }

    public class Area : ProjectRelatedObjectWithPuid
    {
        public Area(AreaCollection _parentCollection)
        {
            ParentCollection = _parentCollection;
            Lines = new LineCollection(this);
        }

        public static ushort MaxNameLength => 255;

        public ushort Address { get; set; }
        public string Comment { get; set; }
        public string Description { get; set; }
        public LineCollection Lines { get; }
        public string Name { get; set; }
        public Installation Parent => ParentCollection.Parent;
        public AreaCollection ParentCollection { get; }

        public override Installation ParentInstallation => Parent;
    }

    public class LineCollection : DomCollection<Line>
    {
        public LineCollection(Area _area)
        {
            Parent = _area;
        }

        public static ushort MaximumLines => 16;

        public ushort MaximumAllowedLines => MaximumLines;
        public Area Parent { get; }

        public Line this[string _sName] => m_liItems.FirstOrDefault(l => l.Name == _sName);
        public Line this[ushort _nAddress] => m_liItems.FirstOrDefault(l => l.Address == _nAddress);

        public IEnumerable<Line> Add(string _sName, ushort _nCount, MediumType _mediumType)
        {
            List<Line> liLines = new List<Line>();
            for (ushort nAddress = 0; (nAddress < MaximumLines) && (liLines.Count < _nCount); nAddress++)
            {
                if (this[nAddress] == null)
                    liLines.Add(AddItem(new Line(this) { Name = _sName, Address = nAddress, MediumType = _mediumType ?? MediumType.TP }));
            }
            if (liLines.Count < _nCount)
                throw new InvalidOperationException("The area has no free line address left.");
            return liLines;
        }

        public IEnumerable<Line> Add(string _sName, MediumType _mediumType) => Add(_sName, 1, _mediumType);

        public IEnumerable<Line> Add(MediumType _mediumType) => Add(null, 1, _mediumType);

        public IEnumerable<Line> Copy(IEnumerable<Line> _sourceLines, ushort _nCopyCount)
        {
            List<Line> liLines = new List<Line>();
            foreach (Line line in _sourceLines)
            {
                foreach (Line copy in Add(line.Name, _nCopyCount, line.MediumType))
                {
                    copy.Comment = line.Comment;
                    copy.Description = line.Description;
                    liLines.Add(copy);
                }
            }
            return liLines;
        }

        public void Delete(Line _line)
        {
            foreach (Device device in _line.Devices.ToList())
                device.Parent.AllDevices.Delete(device);
            RemoveItem(_line);
        }

        public void Delete(IEnumerable<Line> _lines)
        {
            foreach (Line line in _lines.ToList())
                Delete(line);
        }
    }

    public class Line : ProjectRelatedObjectWithPuid
    {
        public Line(LineCollection _parentCollection)
        {
            Parent = _parentCollection.Parent;
            Devices = new RefDeviceCollection(() => Parent.Parent.AllDevices.Where(d => d.Line == this));
        }

        public static int MaxNameLength => 255;

        public RefDeviceCollection Devices { get; }
        public Area Parent { get; }
        public Area Area => Parent;
        public MediumType MediumType { get; set; }
        public ushort MulticastTtl { get; set; } = 16;
        public bool DomainAddressIsChecked { get; set; }
        public ulong DomainAddress { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public string AddressString => Parent.Address + "." + Address;
        public ushort Address { get; set; }
        public string Description { get; set; }

        public override Installation ParentInstallation => Parent.Parent;

        public override string ToString() => AddressString + " " + Name;

        //! Creates a device of the given product in this line (what ETS does when a product is dropped on a line).
        public Device AddDevice(Product.Product _product, ushort? _nnAddress)
        {
            return Parent.Parent.AllDevices.Add(new Device(Parent.Parent, this, _product) { Address = _nnAddress });
        }
    }

    public class BuildingPartCollection : DomCollection<BuildingPart>
    {
        public BuildingPartCollection(Installation _installation, BuildingPart _parent)
        {
            Installation = _installation;
            Parent = _parent;
        }

        public Installation Installation { get; }
        public BuildingPart Parent { get; }

        public BuildingPart this[ushort _nIndex] => this[(int)_nIndex];

        public BuildingPart Add(string _sName, byte _nType)
        {
            return AddItem(new BuildingPart(this) { Name = _sName, Type = _nType });
        }
    }

    public class BuildingPart : ProjectRelatedObjectWithPuid
    {
        private readonly List<Device> m_liDevices = new List<Device>();

        public BuildingPart(BuildingPartCollection _parentCollection)
        {
            ParentCollection = _parentCollection;
            BuildingParts = new BuildingPartCollection(_parentCollection.Installation, this);
            Devices = new RefDeviceCollection(() => m_liDevices);
        }

        public static uint MaxNameLength => 255;
        public static uint MaxNumberLength => 255;

        public BuildingPartCollection ParentCollection { get; private set; }
        public BuildingPart ParentBuildingPart => ParentCollection.Parent;
        public string Comment { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public RefDeviceCollection Devices { get; }
        public string Description { get; set; }
        public Line CurrentLine { get; set; }
        public BuildingPartCollection BuildingParts { get; }
        public byte Type { get; set; }

        public override Installation ParentInstallation => ParentCollection.Installation;

        public void Link(Device _device)
        {
            if (!m_liDevices.Contains(_device))
                m_liDevices.Add(_device);
        }

        public void Link(IEnumerable<Device> _devices)
        {
            foreach (Device device in _devices)
                Link(device);
        }

        public void Unlink(Device _device) => m_liDevices.Remove(_device);

        public void Unlink(IEnumerable<Device> _devices)
        {
            foreach (Device device in _devices.ToList())
                Unlink(device);
        }

        //! Moves a building part below this one.
        public void Move(BuildingPart _source)
        {
            _source.ParentCollection.RemoveItem(_source);
            _source.ParentCollection = BuildingParts;
            BuildingParts.AddItem(_source);
        }

        public void Move(IEnumerable<BuildingPart> _sources)
        {
            foreach (BuildingPart source in _sources.ToList())
                Move(source);
        }
    }

    //! Data an add-in keeps in the project.
    public class AddinData : ProjectRelatedObject
    {
        public AddinData(Project _project, string _sAddinId)
        {
            m_project = _project;
            AddinId = _sAddinId;
        }

        private readonly Project m_project;

        public string AddinId { get; }
        public string Name { get; set; }
        public byte[] Data { get; set; }

        public override Installation ParentInstallation => m_project.DefaultInstallation;
    }

    public class AddinDataCollection : DomCollection<AddinData>
    {
        public AddinDataCollection(Project _project)
        {
            Parent = _project;
        }

        public Project Parent { get; }

        //! The id of the add-in that ETS runs now: the data it adds carries this id.
        public string AddinId { get; set; }

        public AddinData this[string _sName] => m_liItems.FirstOrDefault(a => a.AddinId == AddinId && a.Name == _sName);

        public AddinData Add(string _sName, byte[] _baData)
        {
            Parent.LastModified = DateTime.Now;
            return AddItem(new AddinData(Parent, AddinId) { Name = _sName, Data = _baData });
        }

        public void Delete(AddinData _addinData)
        {
            Parent.LastModified = DateTime.Now;
            RemoveItem(_addinData);
        }
    }
}
