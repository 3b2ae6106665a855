using System.Collections;
using System.Collections.Generic;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary>
    /// Provides a read-only sequence of <see cref="Dratalix.Knx.Ets.Sdk.Project.Area">Area</see> objects that are children of a
    /// <see cref="Dratalix.Knx.Ets.Sdk.Project.Installation">Installation</see> object.
    /// </summary>
    public class AreaCollectionAdapter :
        DomCollectionAdapter,
        IAreaCollection
    {
        /// <summary>
        /// Typed reference to the object also handed to the base constructor.
        /// </summary>
        private global::Knx.Ets.Sdk.Project.AreaCollection m_areaCollection;

        /// <summary> Initializes a new instance of the <see cref="AreaCollectionAdapter"/> class.
        /// </summary>
        /// <param name="_areaCollection">The raw <c>global::Knx.Ets.Sdk.Project.AreaCollection</c> object.</param>
        public AreaCollectionAdapter(global::Knx.Ets.Sdk.Project.AreaCollection _areaCollection)
            : base(_areaCollection)
        {
            m_areaCollection = _areaCollection;
        }

        /// <summary>
        /// Gets the <see cref="Dratalix.Knx.Ets.Sdk.Project.Area">Area</see> object at the specified position in this collection.
        /// </summary>
        /// <value>
        /// The <see cref="Dratalix.Knx.Ets.Sdk.Project.Area">Area</see> object.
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
        public IArea this[int index]
        {
            get
            {
                // Reads the raw slot twice; a null slot yields null, anything else a new
                // AreaAdapter on every call.
                if (m_areaCollection[index] == null)
                {
                    return null;
                }
                return new AreaAdapter(m_areaCollection[index]);
            }
        }

        /// <summary>
        /// Gets the <see cref="IArea">Area</see> object with a specified address.
        /// </summary>
        /// <value>
        /// The <see cref="IArea">Area</see> object.
        /// </value>
        /// <remarks>
        /// This member is required for C# 4.0 (and .NET 4.0) compatibility.
        /// </remarks>
        public IArea this[ushort address]
        {
            // An int argument such as areas[1] binds to the position indexer, because int is an
            // exact match; an area is looked up by address only with a ushort such as
            // areas[(ushort)1].
            get
            {
                // A null result for the address yields null rather than an adapter around null.
                if (m_areaCollection[address] == null)
                {
                    return null;
                }
                return new AreaAdapter(m_areaCollection[address]);
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;">IEnumerator&lt;T&gt;</see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Dratalix.Knx.Ets.Sdk.Project.IArea> GetEnumerator()
        {
            // Runs lazily on the first MoveNext, taking a new raw enumerator for every
            // enumeration.
            IEnumerator<global::Knx.Ets.Sdk.Project.Area> areaEnumerator = m_areaCollection.GetEnumerator();
            while (areaEnumerator.MoveNext())
            {
                // Null elements pass through as null so positions match this[int].
                yield return areaEnumerator.Current != null ?
                    new AreaAdapter(areaEnumerator.Current) :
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
            // Delegates so the non-generic path wraps elements identically.
            return GetEnumerator();
        }
    }
}
