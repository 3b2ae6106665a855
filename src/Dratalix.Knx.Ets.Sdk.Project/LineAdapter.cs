using System;
using Dratalix.Knx.Ets.Sdk.eXtensions;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary> eXtensions Project API Adapter for a <c>Line</c> instance.
    /// </summary>
    /// <remarks>
    /// Use this type if you need backward compatibility with the earlier API version.
    /// </remarks>
    public class LineAdapter :
        ProjectRelatedObjectWithPuidAdapter,
        ILine
    {
        /// <summary>The underlying instance which gets exposed by the extensible API.</summary>
        private global::Knx.Ets.Sdk.Project.Line m_line;

        /// <summary> Initializes a new instance of the <see cref="LineAdapter"/> class.
        /// </summary>
        /// <param name="_line">The raw <c>global::Knx.Ets.Sdk.Project.Line</c> object.</param>
        public LineAdapter(global::Knx.Ets.Sdk.Project.Line _line)
            : base(_line)
        {
            m_line = _line;
        }

        /// <summary> Gets the raw <c>Line</c> object instance.
        /// </summary>
        public global::Knx.Ets.Sdk.Project.Line RawObject { get { return m_line; } }


        /// <summary>
        /// Gets the maximum length of the name.
        /// </summary>
        /// <value>
        /// The maximum length of the name.
        /// </value>
        public static int MaxNameLength => global::Knx.Ets.Sdk.Project.Line.MaxNameLength;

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
                if (m_line.Devices == null)
                {
                    return null;
                }

                return new RefDeviceCollectionAdapter(m_line.Devices);
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public IArea Parent
        {
            get
            {
                if (m_line.Parent == null)
                {
                    return null;
                }

                return new AreaAdapter(m_line.Parent);
            }
        }

        /// <summary>
        /// Gets the type of the medium.
        /// </summary>
        /// <value>
        /// The type of the medium.
        /// </value>
        public Dratalix.Knx.Ets.Sdk.MasterData.IMediumType MediumType
        {
            get
            {
                if (m_line.MediumType == null)
                {
                    return null;
                }

                return new Dratalix.Knx.Ets.Sdk.MasterData.MediumTypeAdapter(m_line.MediumType);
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
                return m_line.MulticastTtl;
            }
            set
            {
                m_line.MulticastTtl = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [domain address is checked].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [domain address is checked]; otherwise, <c>false</c>.
        /// </value>
        [Obsolete]
        public bool DomainAddressIsChecked
        {
            get
            {
                return m_line.DomainAddressIsChecked;
            }
            set
            {
                m_line.DomainAddressIsChecked = value;
            }
        }

        /// <summary>
        /// Gets or sets the domain address.
        /// </summary>
        /// <value>
        /// The domain address.
        /// </value>
        public ulong DomainAddress
        {
            get
            {
                return m_line.DomainAddress;
            }
            set
            {
                m_line.DomainAddress = value;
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
                return m_line.Name;
            }
            set
            {
                m_line.Name = value;
            }
        }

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
                return m_line.Comment;
            }
            set
            {
                m_line.Comment = value;
            }
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        public IArea Area
        {
            get
            {
                if (m_line.Area == null)
                {
                    return null;
                }

                return new AreaAdapter(m_line.Area);
            }
        }

        /// <summary>
        /// Gets the address string.
        /// </summary>
        /// <value>
        /// The address string.
        /// </value>
        public string AddressString => m_line.AddressString;

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public ushort Address
        {
            get
            {
                return m_line.Address;
            }
            set
            {
                m_line.Address = value;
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
                return m_line.Description;
            }
            set
            {
                m_line.Description = value;
            }
        }

        /// <summary>
        /// Overrides the ToString().
        /// </summary>
        /// <returns>
        /// Human readable description of this Line
        /// </returns>
        public override string ToString()
        {
            return m_line.ToString();
        }
    }
}
