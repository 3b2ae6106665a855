/*
 * Exposes a ModuleInstanceCollection as a sequence of IModuleInstance, wrapping each element in a
 * new ModuleInstanceAdapter during enumeration and passing null elements through as null. Besides
 * enumeration, the only access is RawObject, which hands back the wrapped collection.
 */
using System.Collections;
using System.Collections.Generic;
using Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    public class ModuleInstanceCollectionAdapter : DomCollectionAdapter, IModuleInstanceCollection
    {
        #region attributes
        
        private ModuleInstanceCollection m_moduleInstanceCollection = null;
        
        #endregion
        
        #region constructors
        
        public ModuleInstanceCollectionAdapter(ModuleInstanceCollection _moduleInstanceCollection) : base(_moduleInstanceCollection)
        {
            this.m_moduleInstanceCollection = _moduleInstanceCollection;
        }
        
        #endregion
        
        #region public properties
        
        /// <summary>
        /// Lets callers unwrap this adapter back to the project-model collection type.
        /// </summary>
        public ModuleInstanceCollection RawObject
        {
            get
            {
                return this.m_moduleInstanceCollection;
            }
        }
        
        #endregion
        
        #region IModuleInstanceCollection members
        
        IEnumerator<IModuleInstance> IEnumerable<IModuleInstance>.GetEnumerator()
        {
            IEnumerator<ModuleInstance> enumerator = m_moduleInstanceCollection.GetEnumerator();
            
            while(enumerator.MoveNext())
            {
                yield return enumerator.Current == null ? null : new ModuleInstanceAdapter(enumerator.Current);
            }
        }
        
        #endregion
        
        #region IEnumerable member
        
        IEnumerator IEnumerable.GetEnumerator()
        {            
            // The generic enumerator is an explicit interface implementation, so it can only be
            // reached by casting this to the interface.
            return ((IEnumerable<IModuleInstance>)this).GetEnumerator();
        }
        
        #endregion
    }
}
