/*
 * Wraps the host's additional-address objects behind the project interfaces. The info adapter
 * reads and writes each field straight through to the host object, and the collection adapter
 * forwards reads, adds and enumeration to the host collection. Neither keeps state beyond the
 * wrapped object, so changes made through either show at once on the host side.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary> eXtensions Project API Adapter for an additional address of a device.
    /// </summary>
    public class AdditionalDeviceAddressInfoAdapter : IAdditionalDeviceAddressInfo
    {
        public AdditionalDeviceAddressInfoAdapter(global::Knx.Ets.Sdk.Project.AdditionalDeviceAddressInfo _info)
        {
            RawObject = _info;
        }

        public global::Knx.Ets.Sdk.Project.AdditionalDeviceAddressInfo RawObject { get; }

        /// <summary>
        /// Setters write into the host object and the adapter holds no copy, so a set is seen by
        /// every other reader of the same host object.
        /// </summary>
        public ushort Address { get => RawObject.Address; set => RawObject.Address = value; }
        public string Comment { get => RawObject.Comment; set => RawObject.Comment = value; }
        public string Description { get => RawObject.Description; set => RawObject.Description = value; }
        public string Name { get => RawObject.Name; set => RawObject.Name = value; }
        /// <summary>
        /// A fresh collection adapter is made on each read; a host object without a parent
        /// collection yields null.
        /// </summary>
        public IAdditionalDeviceAddressInfoCollection ParentCollection => RawObject.ParentCollection == null ? null : new AdditionalDeviceAddressInfoCollectionAdapter(RawObject.ParentCollection);
    }

    /// <summary> eXtensions Project API Adapter for the additional addresses of a device (older view).
    /// </summary>
    public class AdditionalDeviceAddressCollectionAdapter : IAdditionalDeviceAddressCollection
    {
        public AdditionalDeviceAddressCollectionAdapter(global::Knx.Ets.Sdk.Project.AdditionalDeviceAddressCollection _collection)
        {
            RawObject = _collection;
        }

        public global::Knx.Ets.Sdk.Project.AdditionalDeviceAddressCollection RawObject { get; }

        public ushort this[int index] => RawObject[index];
        public int Count => RawObject.Count;
        public IDevice Parent => RawObject.Parent == null ? null : new DeviceAdapter(RawObject.Parent);
        public void Add(ushort additionalAddress) => RawObject.Add(additionalAddress);
        public void Add(IEnumerable<ushort> additionalAddresses) => RawObject.Add(additionalAddresses);
        /// <summary>
        /// Hands out the host's own enumerator, so order and iteration behaviour are those of the
        /// host collection.
        /// </summary>
        public IEnumerator<ushort> GetEnumerator() => RawObject.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
