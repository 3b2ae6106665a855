using Dratalix.Knx.Ets.Sdk.eXtensions;
using Dratalix.Knx.Ets.Common.Types.Enumerations;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary> eXtensions Project API Adapter for a <c>BuildingPart</c> instance.
    /// </summary>
    /// <remarks>
    /// Use this type if you need backward compatibility with the earlier API version.
    /// </remarks>
    public class BuildingPartAdapter :
        ProjectRelatedObjectWithPuidAdapter,
        IBuildingPart
    {
        /// <summary>The underlying instance which gets exposed by the extensible API.</summary>
        private global::Knx.Ets.Sdk.Project.BuildingPart m_buildingPart;

        /// <summary> Initializes a new instance of the <see cref="BuildingPartAdapter"/> class.
        /// </summary>
        /// <param name="_buildingPart">The raw <c>global::Knx.Ets.Sdk.Project.BuildingPart</c> object.</param>
        public BuildingPartAdapter(global::Knx.Ets.Sdk.Project.BuildingPart _buildingPart)
            : base(_buildingPart)
        {
            // Kept as the concrete type so RawObject can hand it back to the collection and device
            // calls below.
            m_buildingPart = _buildingPart;
        }

        /// <summary> Gets the raw <c>BuildingPart</c> object instance.
        /// </summary>
        public global::Knx.Ets.Sdk.Project.BuildingPart RawObject { get { return m_buildingPart; } }


        /// <summary>
        /// Gets the maximum length of the building part name.
        /// </summary>
        /// <value>
        /// The maximum length of the building part name.
        /// </value>
        public static uint MaxNameLength => global::Knx.Ets.Sdk.Project.BuildingPart.MaxNameLength;

        /// <summary>
        /// Gets the maximum length of the building part number.
        /// </summary>
        /// <value>
        /// The maximum length of the building part number.
        /// </value>
        public static uint MaxNumberLength => global::Knx.Ets.Sdk.Project.BuildingPart.MaxNumberLength;

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment
        {
            get
            {
                return m_buildingPart.Comment;
            }
            set
            {
                m_buildingPart.Comment = value;
            }
        }

        /// <summary>
        /// Gets the parent building part, if this is part of a building part structure. Otherwise
        /// <c>null</c>.
        /// </summary>
        /// <value>
        /// The parent building part, if this is not the top-most building part structure. Otherwise
        /// <c>null</c>.
        /// </value>
        public IBuildingPart ParentBuildingPart
        {
            get
            {
                // A top-level building part has no raw parent, which maps to null here.
                if (m_buildingPart.ParentBuildingPart == null)
                {
                    return null;
                }

                // A new adapter on every read, so parents from two reads are not reference-equal.
                return new BuildingPartAdapter(m_buildingPart.ParentBuildingPart);
            }
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public string Number
        {
            get
            {
                return m_buildingPart.Number;
            }
            set
            {
                m_buildingPart.Number = value;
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
                return m_buildingPart.Name;
            }
            set
            {
                m_buildingPart.Name = value;
            }
        }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <value>
        /// The devices.
        /// </value>
        public IRefDeviceCollection Devices
        {
            get
            {
                // A null raw collection stays null rather than being wrapped.
                if (m_buildingPart.Devices == null)
                {
                    return null;
                }

                return new RefDeviceCollectionAdapter(m_buildingPart.Devices);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return m_buildingPart.Description;
            }
            set
            {
                m_buildingPart.Description = value;
            }
        }

        /// <summary>
        /// Gets or sets the current line.
        /// </summary>
        /// <value>
        /// The current line.
        /// </value>
        public ILine CurrentLine
        {
            get
            {
                // A null raw line is reported as null.
                if (m_buildingPart.CurrentLine == null)
                {
                    return null;
                }

                return new LineAdapter(m_buildingPart.CurrentLine);
            }
            set
            {
                // Null clears the raw line through the null-conditional operator; any non-null
                // value must be a LineAdapter, or the cast throws InvalidCastException.
                m_buildingPart.CurrentLine = ((LineAdapter)value)?.RawObject;
            }
        }

        /// <summary>
        /// Gets the building parts.
        /// </summary>
        /// <value>
        /// The building parts.
        /// </value>
        public IBuildingPartCollection BuildingParts
        {
            get
            {
                // A null raw child collection is reported as null.
                if (m_buildingPart.BuildingParts == null)
                {
                    return null;
                }

                return new BuildingPartCollectionAdapter(m_buildingPart.BuildingParts);
            }
        }

        /// <summary>
        /// Gets the building part type.
        /// </summary>
        /// <value>
        /// The type of the building part.
        /// </value>
        public BuildingPartType Type => (BuildingPartType)m_buildingPart.Type;

        /// <summary>
        /// Links the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        public void Link(IDevice device)
        {
            // The device must be a DeviceAdapter: any other IDevice throws InvalidCastException,
            // and null throws NullReferenceException when RawObject is read.
            m_buildingPart.Link(((DeviceAdapter)device).RawObject);
        }

        /// <summary>
        /// Links the specified devices.
        /// </summary>
        /// <param name="devices">The devices.</param>
        public void Link(System.Collections.Generic.IEnumerable<IDevice> devices)
        {
            // Only a DeviceCollectionAdapter is accepted; a list or an EnumerableDeviceAdapter
            // fails the cast with InvalidCastException, and null throws NullReferenceException.
            m_buildingPart.Link((System.Collections.Generic.IEnumerable<global::Knx.Ets.Sdk.Project.Device>)((DeviceCollectionAdapter)devices).RawObject);
        }

        /// <summary>
        /// Moves the specified source building part.
        /// </summary>
        /// <param name="sourceBuildingPart">The source building part.</param>
        public void Move(IBuildingPart sourceBuildingPart)
        {
            // The source must be a BuildingPartAdapter; other IBuildingPart types fail the cast,
            // and null throws NullReferenceException.
            m_buildingPart.Move(((BuildingPartAdapter)sourceBuildingPart).RawObject);
        }

        /// <summary>
        /// Moves the specified source building parts.
        /// </summary>
        /// <param name="sourceBuildingParts">The source building parts.</param>
        public void Move(System.Collections.Generic.IEnumerable<IBuildingPart> sourceBuildingParts)
        {
            // Only a BuildingPartCollectionAdapter is accepted, so an arbitrary sequence of
            // building parts fails the cast.
            m_buildingPart.Move((System.Collections.Generic.IEnumerable<global::Knx.Ets.Sdk.Project.BuildingPart>)((BuildingPartCollectionAdapter)sourceBuildingParts).RawObject);
        }

        /// <summary>
        /// Unlinks the specified devices.
        /// </summary>
        /// <param name="devices">The devices.</param>
        public void Unlink(System.Collections.Generic.IEnumerable<IDevice> devices)
        {
            // Same rule as Link: the sequence must be a DeviceCollectionAdapter, or the cast
            // throws.
            m_buildingPart.Unlink((System.Collections.Generic.IEnumerable<global::Knx.Ets.Sdk.Project.Device>)((DeviceCollectionAdapter)devices).RawObject);
        }

        /// <summary>
        /// Unlinks the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        public void Unlink(IDevice device)
        {
            // The device must be a DeviceAdapter; null or another IDevice type throws before the
            // raw call.
            m_buildingPart.Unlink(((DeviceAdapter)device).RawObject);
        }
    }
}
