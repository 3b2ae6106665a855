/*
 * Adapts a RefDeviceCollection to IRefDeviceCollection by handing out DeviceAdapter wrappers
 * around its Device elements. Elements can be reached by position, by individual address or
 * through enumeration. A null result from the underlying collection is returned as null, and each
 * non-null access builds a new wrapper.
 */
using System.Collections;
using System.Collections.Generic;
using Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    public class RefDeviceCollectionAdapter : RefCollectionAdapter, IRefDeviceCollection
    {
        #region attributes
        
        private RefDeviceCollection m_refDeviceCollection = null;
        
        #endregion
        
        #region constructors
        
        public RefDeviceCollectionAdapter(RefDeviceCollection _refDeviceCollection) : base(_refDeviceCollection)
        {
            this.m_refDeviceCollection = _refDeviceCollection;
        }
        
        #endregion
        
        #region public properties
        
        public RefDeviceCollection RawObject
        {
            get
            {
                return this.m_refDeviceCollection;
            }
        }

        #endregion
        
        #region IRefDeviceCollection members
        
        public IDevice this[int index]
        {
            get
            {
                return this.m_refDeviceCollection[index] == null ? null : new DeviceAdapter(this.m_refDeviceCollection[index]);
            }
        }
        
        public IDevice this[ushort individualAddress]
        {
            get
            {
                // The ushort argument is passed on unchanged, so overload resolution on the
                // underlying collection decides which of its indexers handles the address.
                return this.m_refDeviceCollection[individualAddress] == null ? null : new DeviceAdapter(this.m_refDeviceCollection[individualAddress]);
            }
        }
        #endregion

        #region IEnumerable<IDevice> members
        
        /// <summary>
        /// This is a lazy iterator: the underlying enumerator is obtained on the first MoveNext,
        /// and a new DeviceAdapter is made for each element as it is reached.
        /// </summary>
        public IEnumerator<IDevice> GetEnumerator()
        {
            IEnumerator<Device> enumerator = this.m_refDeviceCollection.GetEnumerator();
            
            while(enumerator.MoveNext())
            {
                yield return enumerator.Current == null ? null : new DeviceAdapter(enumerator.Current);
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
