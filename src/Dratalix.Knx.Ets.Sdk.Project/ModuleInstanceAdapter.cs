using Dratalix.Knx.Ets.Sdk.MasterData;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary>
    /// Adapter of a <c>ModuleInstance</c> object.
    /// </summary>
    /// <remarks>
    /// Use this type if you need backward compatibility with the earlier API version.
    /// </remarks>
    public class ModuleInstanceAdapter :
        ProjectRelatedObjectWithPuidAdapter,
        IModuleInstance
    {
        /// <summary>The underlying instance which gets exposed by the extensible API.</summary>
        private global::Knx.Ets.Sdk.Project.ModuleInstance m_moduleInstance;

        /// <summary> Initializes a new instance of the <see cref="ModuleInstanceAdapter"/> class.
        /// </summary>
        /// <param name="_moduleInstance">The raw <c>global::Knx.Ets.Sdk.Project.ModuleInstance</c> object.</param>
        public ModuleInstanceAdapter(global::Knx.Ets.Sdk.Project.ModuleInstance _moduleInstance)
            : base(_moduleInstance)
        {
            m_moduleInstance = _moduleInstance;
        }

        /// <summary> Gets the raw <c>ModuleInstance</c> object instance.
        /// </summary>
        public global::Knx.Ets.Sdk.Project.ModuleInstance RawObject { get { return m_moduleInstance; } }


        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public IDevice Parent => new DeviceAdapter(m_moduleInstance.Parent);

        /// <summary>
        /// Gets the module id.
        /// </summary>
        /// <value>
        /// The module id.
        /// </value>
        public string ModuleId => m_moduleInstance.ModuleId;

        /// <summary>
        /// Gets the sub module id.
        /// </summary>
        /// <value>
        /// The sub module id.
        /// </value>
        public string SubModuleId => m_moduleInstance.SubModuleId;

        /// <summary>
        /// Gets the parent collection.
        /// </summary>
        /// <value>
        /// The parent collection.
        /// </value>
        public IModuleInstanceCollection ParentCollection
        {
            get
            {
                if (m_moduleInstance.ParentCollection == null)
                {
                    return null;
                }

                return new ModuleInstanceCollectionAdapter(m_moduleInstance.ParentCollection);
            }
        }

        /// <summary>
        /// Gets the parameter instance refs.
        /// </summary>
        /// <value>
        /// The parameter instance refs.
        /// </value>
        public IParameterInstanceRefCollection ParameterInstanceRefs
        {
            get
            {
                if (m_moduleInstance.ParameterInstanceRefs == null)
                {
                    return null;
                }

                return new ParameterInstanceRefCollectionAdapter(m_moduleInstance.ParameterInstanceRefs);
            }
        }

        /// <summary>
        /// Gets the active parameter instance references.
        /// </summary>
        /// <value>
        /// The active parameter instance references.
        /// </value>
        public IRefParameterInstanceRefCollection ActiveParameterInstanceRefs
        {
            get
            {
                if (m_moduleInstance.ActiveParameterInstanceRefs == null)
                {
                    return null;
                }

                return new RefParameterInstanceRefCollectionAdapter(m_moduleInstance.ActiveParameterInstanceRefs);
            }
        }

        /// <summary>
        /// Overrides the ToString().
        /// </summary>
        /// <returns>
        /// Human readable description of this ModuleInstance
        /// </returns>
        public override string ToString()
        {
            return m_moduleInstance.ToString();
        }
    }
}
