/*
 * Adapts a RefParameterInstanceRefCollection to IRefParameterInstanceRefCollection, with its
 * elements coming out as ParameterInstanceRefAdapter wrappers. Elements can be read by position,
 * by name or through enumeration. Each path asks the underlying collection, returns null where it
 * finds null and otherwise wraps the result in a new adapter. RawObject returns the unwrapped
 * collection.
 */
using System.Collections;
using System.Collections.Generic;
using Dratalix.Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    public class RefParameterInstanceRefCollectionAdapter : RefCollectionAdapter, IRefParameterInstanceRefCollection
    {
        #region attributes
        
        private RefParameterInstanceRefCollection m_refParameterInstanceRefCollection = null;
        
        #endregion
        
        #region constructors
        
        public RefParameterInstanceRefCollectionAdapter(RefParameterInstanceRefCollection _refParameterInstanceRefCollection) : base(_refParameterInstanceRefCollection)
        {
            this.m_refParameterInstanceRefCollection = _refParameterInstanceRefCollection;
        }
        
        #endregion
        
        #region public properties
        
        public RefParameterInstanceRefCollection RawObject
        {
            get
            {
                return this.m_refParameterInstanceRefCollection;
            }
        }

        #endregion
        
        #region IRefParameterInstanceRefCollection members
        
        public IParameterInstanceRef this[int index]
        {
            get
            {
                // The element is looked up twice, so the null check and the wrapped element come
                // from separate reads of the same position.
                return this.m_refParameterInstanceRefCollection[index] == null ? null : new ParameterInstanceRefAdapter(this.m_refParameterInstanceRefCollection[index]);
            }
        }

        public IParameterInstanceRef this[string name]
        {
            get
            {
                // How a name is matched, and what a missing name produces, is decided by the
                // underlying indexer. This adapter only maps a null result to null.
                return this.m_refParameterInstanceRefCollection[name] == null ? null : new ParameterInstanceRefAdapter(this.m_refParameterInstanceRefCollection[name]);
            }
        }
        #endregion

        #region IEnumerable<IParameterInstanceRef> members
        
        public IEnumerator<IParameterInstanceRef> GetEnumerator()
        {
            IEnumerator<ParameterInstanceRef> enumerator = this.m_refParameterInstanceRefCollection.GetEnumerator();
            
            while(enumerator.MoveNext())
            {
                yield return enumerator.Current == null ? null : new ParameterInstanceRefAdapter(enumerator.Current);
            }
        }
        
        #endregion
        
        #region IEnumerable member
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Forwards to the public generic enumerator, so both enumeration paths yield the same
            // wrapped elements.
            return this.GetEnumerator();
        }
        #endregion
    }
}
