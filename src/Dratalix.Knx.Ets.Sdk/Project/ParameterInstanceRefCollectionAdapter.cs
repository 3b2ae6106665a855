/*
 * Wraps a ParameterInstanceRefCollection so it enumerates as IParameterInstanceRef values. A new
 * ParameterInstanceRefAdapter is created for each element as the iterator reaches it, and null
 * elements are yielded as null. Nothing is converted until MoveNext is called, and enumerating
 * twice creates two separate sets of adapters.
 */
using System.Collections;
using System.Collections.Generic;
using Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    public class ParameterInstanceRefCollectionAdapter : DomCollectionAdapter, IParameterInstanceRefCollection
    {
        #region attributes
        
        private ParameterInstanceRefCollection m_parameterInstanceRefCollection = null;
        
        #endregion
        
        #region constructors
        
        public ParameterInstanceRefCollectionAdapter(ParameterInstanceRefCollection _parameterInstanceRefCollection) : base(_parameterInstanceRefCollection)
        {
            this.m_parameterInstanceRefCollection = _parameterInstanceRefCollection;
        }
        
        #endregion
        
        #region public properties
        
        /// <summary>
        /// Returns the same collection given to the constructor, for code that needs the
        /// project-model type.
        /// </summary>
        public ParameterInstanceRefCollection RawObject
        {
            get
            {
                return this.m_parameterInstanceRefCollection;
            }
        }
        
        #endregion
        
        #region IParameterInstanceRefCollection members
        
        IEnumerator<IParameterInstanceRef> IEnumerable<IParameterInstanceRef>.GetEnumerator()
        {
            IEnumerator<ParameterInstanceRef> enumerator = this.m_parameterInstanceRefCollection.GetEnumerator();
            
            while(enumerator.MoveNext())
            {
                yield return enumerator.Current == null ? null : new ParameterInstanceRefAdapter(enumerator.Current);
            }
        }
        
        #endregion
        
        #region IEnumerable member
        
        IEnumerator IEnumerable.GetEnumerator()
        {            
            // The cast is required to reach the explicitly implemented generic enumerator, so both
            // enumeration paths share one iterator.
            return ((IEnumerable<IParameterInstanceRef>)this).GetEnumerator();
        }
        
        #endregion
    }
}
