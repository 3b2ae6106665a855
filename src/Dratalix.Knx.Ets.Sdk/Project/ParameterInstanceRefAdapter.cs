/*
 * Wraps a ParameterInstanceRef as IParameterInstanceRef. The same object goes to the
 * ProjectRelatedObjectWithPuidAdapter base, and a typed reference is kept here for the members
 * below. Value reads and writes go straight to the wrapped object. The parent device and the
 * parameter reference come back in new adapters, or as null when absent.
 */
using Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    public class ParameterInstanceRefAdapter : ProjectRelatedObjectWithPuidAdapter, IParameterInstanceRef
    {
        #region attributes
        
        /// <summary>
        /// The same object the base adapter holds, kept with its concrete type so its specific
        /// members can be reached.
        /// </summary>
        private ParameterInstanceRef m_parameterInstanceRef = null;
        
        #endregion
        
        #region constructors
        
        public ParameterInstanceRefAdapter(ParameterInstanceRef _parameterInstanceRef) : base(_parameterInstanceRef)
        {
            this.m_parameterInstanceRef = _parameterInstanceRef;
        }
        
        #endregion
        
        #region IParameterInstanceRef members
            
        public IDevice Parent
        {
            get
            {
                // A new DeviceAdapter is built on each read, so two reads are not the same
                // instance.
                return this.m_parameterInstanceRef.Parent == null ? null : new DeviceAdapter(this.m_parameterInstanceRef.Parent);
            }
        }
        
        public object Value
        {
            get
            {
                return this.m_parameterInstanceRef.Value;
            }
            set
            {
                // Written through without any type check here, so whether the value is valid is
                // left to the wrapped object.
                this.m_parameterInstanceRef.Value = value;
            }
        }
        
        public Product.IParameterRef ParameterRef
        {
            get
            {
                return this.m_parameterInstanceRef.ParameterRef == null ? null : new Product.ParameterRefAdapter(this.m_parameterInstanceRef.ParameterRef);
            }
        }
        public string UniqueId
        {
            get
            {
                return this.m_parameterInstanceRef.UniqueId;
            }
        }
        public string Name
        {
            get
            {
                return this.m_parameterInstanceRef.Name;
            }
        }
        public bool IsActive
        {
            get
            {
                return this.m_parameterInstanceRef.IsActive;
            }
        }
        public bool IsDefault
        {
            get
            {
                return this.m_parameterInstanceRef.IsDefault;
            }
        }
        
        #endregion
    }
}
