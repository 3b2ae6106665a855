using Dratalix.Knx.Ets.Sdk.eXtensions;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary> eXtensions Project API Adapter for a <c>Area</c> instance.
    /// </summary>
    /// <remarks>
    /// Use this type if you need backward compatibility with the earlier API version.
    /// </remarks>
    public class AreaAdapter :
        ProjectRelatedObjectWithPuidAdapter,
        IArea
    {
        /// <summary>The underlying instance which gets exposed by the extensible API.</summary>
        private global::Knx.Ets.Sdk.Project.Area m_area;

        /// <summary> Initializes a new instance of the <see cref="AreaAdapter"/> class.
        /// </summary>
        /// <param name="_area">The raw <c>global::Knx.Ets.Sdk.Project.Area</c> object.</param>
        public AreaAdapter(global::Knx.Ets.Sdk.Project.Area _area)
            : base(_area)
        {
            m_area = _area;
        }

        /// <summary> Gets the raw <c>Area</c> object instance.
        /// </summary>
        public global::Knx.Ets.Sdk.Project.Area RawObject { get { return m_area; } }


        /// <summary>
        /// Gets the maximum length of the name.
        /// </summary>
        /// <value>
        /// The maximum length of the name.
        /// </value>
        public static ushort MaxNameLength => global::Knx.Ets.Sdk.Project.Area.MaxNameLength;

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
                return m_area.Address;
            }
            set
            {
                m_area.Address = value;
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
                return m_area.Comment;
            }
            set
            {
                m_area.Comment = value;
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
                return m_area.Description;
            }
            set
            {
                m_area.Description = value;
            }
        }

        /// <summary>
        /// Gets the lines.
        /// </summary>
        /// <value>
        /// The lines.
        /// </value>
        public ILineCollection Lines
        {
            get
            {
                if (m_area.Lines == null)
                {
                    return null;
                }

                return new LineCollectionAdapter(m_area.Lines);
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
                return m_area.Name;
            }
            set
            {
                m_area.Name = value;
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public IInstallation Parent
        {
            get
            {
                if (m_area.Parent == null)
                {
                    return null;
                }

                return new InstallationAdapter(m_area.Parent);
            }
        }

        /// <summary>
        /// Gets the parent collection.
        /// </summary>
        /// <value>
        /// The parent collection.
        /// </value>
        public IAreaCollection ParentCollection
        {
            get
            {
                if (m_area.ParentCollection == null)
                {
                    return null;
                }

                return new AreaCollectionAdapter(m_area.ParentCollection);
            }
        }
    }
}
