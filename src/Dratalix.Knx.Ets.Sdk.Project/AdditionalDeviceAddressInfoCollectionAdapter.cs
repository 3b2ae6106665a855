using System.Collections;
using System.Collections.Generic;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary>
    /// Provides a read-only sequence of objects that provide additional addresses of a <see cref="Dratalix.Knx.Ets.Sdk.Project.IDevice">Device</see>
    /// object.
    /// </summary>
    public class AdditionalDeviceAddressInfoCollectionAdapter :
        DomCollectionAdapter,
        IAdditionalDeviceAddressInfoCollection
    {
        /// <summary>
        /// Typed reference to the same object given to the base constructor, kept so members can
        /// reach the concrete collection type.
        /// </summary>
        private global::Knx.Ets.Sdk.Project.AdditionalDeviceAddressInfoCollection m_additionalDeviceAddressInfoCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalDeviceAddressInfoCollectionAdapter"/> class.
        /// </summary>
        /// <param name="_additionalDeviceAddressInfoCollection">The raw <see cref="global::Knx.Ets.Sdk.Project.AdditionalDeviceAddressInfoCollection"/> object.</param>
        public AdditionalDeviceAddressInfoCollectionAdapter(global::Knx.Ets.Sdk.Project.AdditionalDeviceAddressInfoCollection _additionalDeviceAddressInfoCollection) : base(_additionalDeviceAddressInfoCollection)
        {
            m_additionalDeviceAddressInfoCollection = _additionalDeviceAddressInfoCollection;
        }

        /// <summary>
        /// Gets the <see cref="Dratalix.Knx.Ets.Sdk.Project.IAdditionalDeviceAddressInfo">Additional Address Info</see>
        /// object at the specified position in this collection.
        /// </summary>
        /// <value>
        /// The <see cref="Dratalix.Knx.Ets.Sdk.Project.IAdditionalDeviceAddressInfo">Additional Address Info</see>
        /// object.
        /// </value>
        /// <remarks>
        /// <para>
        /// Valid positions are in the range from 0 to <see cref="global::System.Collections.Generic.IEnumerable&lt;T&gt;.Count">Count</see>
        /// minus 1.
        /// </para>
        /// <para>
        /// This member is required for C# 4.0 (and .NET 4.0) compatibility.
        /// </para>
        /// </remarks>
        public IAdditionalDeviceAddressInfo this[int index]
        {
            get
            {
                // The raw indexer is read twice, once for the null test and once to wrap, so an
                // empty slot maps to null instead of an adapter around null.
                if (m_additionalDeviceAddressInfoCollection[index] == null)
                {
                    return null;
                }
                // Each read builds a new adapter, so two reads of the same position are never
                // reference-equal.
                return new AdditionalDeviceAddressInfoAdapter(m_additionalDeviceAddressInfoCollection[index]);
            }
        }

        /// <summary>
        /// Gets the <see cref="IDevice">owning device</see>
        /// object.
        /// </summary>
        /// <value>
        /// A <see cref="IDevice">device</see>
        /// object that owns this object.
        /// </value>
        /// <remarks>
        /// This member is required for C# 4.0 (and .NET 4.0) compatibility.
        /// </remarks>
        public IDevice Parent
        {
            get
            {
                // A missing raw parent gives null; otherwise every read wraps it in a new
                // DeviceAdapter.
                if (m_additionalDeviceAddressInfoCollection.Parent == null)
                {
                    return null;
                }
                return new DeviceAdapter(m_additionalDeviceAddressInfoCollection.Parent);
            }
        }

        /// <summary>
        /// Adds a sequence of ushort representing the additional addresses to the end of this collection.
        /// </summary>
        /// <param name="additionalAddresses">The sequence of additional addresses.</param>
        public void  Add(IEnumerable<ushort> additionalAddresses)
        {
            // The sequence is passed straight through without being enumerated or copied here, so
            // handling of empty or repeated addresses rests with the raw collection.
            m_additionalDeviceAddressInfoCollection.Add(additionalAddresses);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;">IEnumerator&lt;T&gt;</see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Dratalix.Knx.Ets.Sdk.Project.IAdditionalDeviceAddressInfo> GetEnumerator()
        {
            // As an iterator, this body only starts on the first MoveNext, so the raw enumerator
            // is taken lazily and every enumeration starts a fresh pass.
            IEnumerator<global::Knx.Ets.Sdk.Project.AdditionalDeviceAddressInfo> additionalDeviceAddressInfoEnumerator = m_additionalDeviceAddressInfoCollection.GetEnumerator();
            while (additionalDeviceAddressInfoEnumerator.MoveNext())
            {
                // Null raw elements are yielded as null, keeping count and order aligned with the
                // raw collection and with this[int].
                yield return additionalDeviceAddressInfoEnumerator.Current != null ?
                    new AdditionalDeviceAddressInfoAdapter(additionalDeviceAddressInfoEnumerator.Current) :
                    null;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;">IEnumerator&lt;T&gt;</see> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic path reuses the generic iterator so both wrap elements the same way.
            return GetEnumerator();
        }
    }
}
