/*
 * Wraps the ETS add-in data collection of a project and its entries in adapters for the eXtensions
 * interfaces. Each read of an entry, of the parent or of the enumeration builds new adapter
 * objects around the ETS objects, so two reads never return the same adapter reference. RawObject
 * hands the wrapped ETS object back for calls into ETS.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary> eXtensions Project API Adapter for the add-in data of a project.
    /// </summary>
    public class AddinDataCollectionAdapter : IAddinDataCollection
    {
        private readonly global::Knx.Ets.Sdk.Project.AddinDataCollection m_addinDataCollection;

        public AddinDataCollectionAdapter(global::Knx.Ets.Sdk.Project.AddinDataCollection _addinDataCollection)
        {
            m_addinDataCollection = _addinDataCollection;
        }

        public global::Knx.Ets.Sdk.Project.AddinDataCollection RawObject => m_addinDataCollection;

        /// <summary>
        /// The ETS indexer is read twice, once for the null test and once to wrap, so a missing
        /// entry gives null instead of an adapter around null.
        /// </summary>
        public IAddinData this[int index] => m_addinDataCollection[index] == null ? null : new AddinDataAdapter(m_addinDataCollection[index]);

        public IAddinData this[string name] => m_addinDataCollection[name] == null ? null : new AddinDataAdapter(m_addinDataCollection[name]);

        public IProject Parent => new ProjectAdapter(m_addinDataCollection.Parent);

        public IAddinData Add(string name, byte[] data) => new AddinDataAdapter(m_addinDataCollection.Add(name, data));

        /// <summary>
        /// The argument must be an AddinDataAdapter, because its RawObject is what ETS deletes;
        /// another IAddinData fails the cast with InvalidCastException, and null throws
        /// NullReferenceException.
        /// </summary>
        public void Delete(IAddinData addinData) => m_addinDataCollection.Delete(((AddinDataAdapter)addinData).RawObject);

        /// <summary>
        /// Select is lazy, so entries are wrapped one by one as the caller enumerates, and every
        /// new enumeration wraps them again.
        /// </summary>
        public IEnumerator<IAddinData> GetEnumerator() => m_addinDataCollection.Select(a => (IAddinData)new AddinDataAdapter(a)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary> eXtensions Project API Adapter for one add-in data entry.
    /// </summary>
    public class AddinDataAdapter : ProjectRelatedObjectAdapter, IAddinData
    {
        public AddinDataAdapter(global::Knx.Ets.Sdk.Project.AddinData _addinData) : base(_addinData)
        {
            RawObject = _addinData;
        }

        public global::Knx.Ets.Sdk.Project.AddinData RawObject { get; }

        public string AddinId => RawObject.AddinId;
        public string Name { get => RawObject.Name; set => RawObject.Name = value; }
        public byte[] Data { get => RawObject.Data; set => RawObject.Data = value; }
    }
}
