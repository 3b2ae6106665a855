using System;
using System.Collections;
using System.Collections.Generic;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary>
    /// Provides a read-only sequence of <see cref="Dratalix.Knx.Ets.Sdk.Project.Device">Device</see> objects that are children of an
    /// <see cref="Dratalix.Knx.Ets.Sdk.Project.Installation">Installation</see> object.
    /// </summary>
    public class DeviceCollectionAdapter :
        DomCollectionAdapter,
        IDeviceCollection
    {
        /// <summary>
        /// Typed reference to the object given to the base constructor; RawObject exposes it to the
        /// Link and Unlink casts in BuildingPartAdapter.
        /// </summary>
        private global::Knx.Ets.Sdk.Project.DeviceCollection m_deviceCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceCollectionAdapter"/> class.
        /// </summary>
        /// <param name="_deviceCollection">The raw <see cref="global::Knx.Ets.Sdk.Project.DeviceCollection"/> object.</param>
        public DeviceCollectionAdapter(global::Knx.Ets.Sdk.Project.DeviceCollection _deviceCollection) : base(_deviceCollection)
        {
            m_deviceCollection = _deviceCollection;
        }

        /// <summary>
        /// Gets the raw <see cref="Dratalix.Knx.Ets.Sdk.Project.DeviceCollection"/> object.
        /// </summary>
        public global::Knx.Ets.Sdk.Project.DeviceCollection RawObject => m_deviceCollection;

        /// <summary>
        /// Gets the <see cref="Dratalix.Knx.Ets.Sdk.Project.Device">Device</see> object at the specified position in this collection.
        /// </summary>
        /// <value>
        /// The <see cref="Dratalix.Knx.Ets.Sdk.Project.Device">Device</see> object.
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
        public IDevice this[int index]
        {
            get
            {
                // A null slot gives null; otherwise each read builds a new DeviceAdapter, so reads
                // are never reference-equal.
                if (m_deviceCollection[index] == null)
                {
                    return null;
                }
                return new DeviceAdapter(m_deviceCollection[index]);
            }
        }

        /// <summary>
        /// Gets the <see cref="Dratalix.Knx.Ets.Sdk.Project.Device">Device</see> object with a specified address.
        /// </summary>
        /// <value>
        /// The <see cref="Dratalix.Knx.Ets.Sdk.Project.Device">Device</see> object that matches the specified <paramref name="individualAddress">address</paramref>
        /// or <see langword="null"/> if no device matches the specified <paramref name="individualAddress">address</paramref>.
        /// </value>
        /// <remarks>
        /// This member is required for C# 4.0 (and .NET 4.0) compatibility.
        /// </remarks>
        public IDevice this[ushort individualAddress]
        {
            // devices[5] binds to the position indexer because int is an exact match; an address
            // lookup needs a ushort argument such as (ushort)5.
            get
            {
                // Returns null when no raw device matches the address, as the documentation
                // states.
                if (m_deviceCollection[individualAddress] == null)
                {
                    return null;
                }
                return new DeviceAdapter(m_deviceCollection[individualAddress]);
            }
        }

        /// <summary>
        /// Gets the <see cref="Dratalix.Knx.Ets.Sdk.Project.Installation">Installation</see> object that is the parent of
        /// this object.
        /// </summary>
        /// <value>
        /// The <see cref="Dratalix.Knx.Ets.Sdk.Project.Installation">Installation</see> object that is the parent of
        /// this object.
        /// </value>
        /// <remarks>
        /// This member is required for C# 4.0 (and .NET 4.0) compatibility.
        /// </remarks>
        public IInstallation Parent
        {
            get
            {
                // A missing raw parent maps to null instead of being wrapped.
                if (m_deviceCollection.Parent == null)
                {
                    return null;
                }
                return new InstallationAdapter(m_deviceCollection.Parent);
            }
        }

        /// <summary>Deletes the specified device.</summary>
        /// <param name="device">The device.</param>
        public void  Delete(Knx.Ets.Sdk.Project.IDevice device)
        {
            // The device must be a DeviceAdapter; another IDevice type throws
            // InvalidCastException, and null throws NullReferenceException.
            m_deviceCollection.Delete(((DeviceAdapter)device).RawObject);
        }

        /// <summary>Deletes the specified devices.</summary>
        /// <param name="devices">The devices.</param>
        /// <exception cref="NotSupportedException">Deleting a set of devices at once is not supported.</exception>
        public void Delete(System.Collections.Generic.IEnumerable<Knx.Ets.Sdk.Project.IDevice> devices)
        {
            // Always throws, whatever the sequence; callers must delete devices one at a time with
            // Delete(IDevice).
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;">IEnumerator&lt;T&gt;</see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Knx.Ets.Sdk.Project.IDevice> GetEnumerator()
        {
            // Runs lazily on the first MoveNext, taking a new raw enumerator for each enumeration.
            IEnumerator<global::Knx.Ets.Sdk.Project.Device> deviceEnumerator = m_deviceCollection.GetEnumerator();
            while (deviceEnumerator.MoveNext())
            {
                // Elements are wrapped without a null check, so this sequence never contains null,
                // unlike the enumerators of the other collection adapters.
                yield return new DeviceAdapter(deviceEnumerator.Current);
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
            // Delegates so both enumeration paths wrap elements identically.
            return GetEnumerator();
        }
    }
}
