/*
 * Adapts a RefChannelInstanceCollection to IRefChannelInstanceCollection by turning each
 * ChannelInstance it returns into a ChannelInstanceAdapter. The indexers and the enumerator check
 * every underlying result for null first and pass null through unwrapped, so callers get null
 * rather than an adapter around nothing. Every non-null access creates a new adapter.
 */
using System.Collections;
using System.Collections.Generic;
using Dratalix.Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    public class RefChannelInstanceCollectionAdapter : RefCollectionAdapter, IRefChannelInstanceCollection
    {
        #region attributes
        
        /// <summary>
        /// Stored with its concrete type as well as passed to the RefCollectionAdapter base, so the
        /// indexers can use the collection's own typed indexers.
        /// </summary>
        private RefChannelInstanceCollection m_refChannelInstanceCollection = null;
        
        #endregion
        
        #region constructors
        
        public RefChannelInstanceCollectionAdapter(RefChannelInstanceCollection _refChannelInstanceCollection) : base(_refChannelInstanceCollection)
        {
            this.m_refChannelInstanceCollection = _refChannelInstanceCollection;
        }
        
        #endregion
        
        #region public properties
        
        public RefChannelInstanceCollection RawObject
        {
            get
            {
                return this.m_refChannelInstanceCollection;
            }
        }

        #endregion
        
        #region IRefChannelInstanceCollection members
        
        public IChannelInstance this[int index]
        {
            get
            {
                // The index lookup runs twice, once for the null check and once to build the
                // adapter.
                return this.m_refChannelInstanceCollection[index] == null ? null : new ChannelInstanceAdapter(this.m_refChannelInstanceCollection[index]);
            }
        }
        
        public IChannelInstance this[ushort individualAddress]
        {
            get
            {
                return this.m_refChannelInstanceCollection[(int)individualAddress] == null ? null : new ChannelInstanceAdapter(this.m_refChannelInstanceCollection[(int)individualAddress]);
            }
        }
        #endregion

        #region IEnumerable<IChannelInstance> members
        
        /// <summary>
        /// This enumerator is public, unlike the explicitly implemented ones on the module and
        /// parameter collections, so a foreach over the class itself yields IChannelInstance
        /// values.
        /// </summary>
        public IEnumerator<IChannelInstance> GetEnumerator()
        {
            IEnumerator<ChannelInstance> enumerator = this.m_refChannelInstanceCollection.GetEnumerator();
            
            while(enumerator.MoveNext())
            {
                yield return enumerator.Current == null ? null : new ChannelInstanceAdapter(enumerator.Current);
            }
        }
        
        #endregion
        
        #region IEnumerable member
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion
    }
}
