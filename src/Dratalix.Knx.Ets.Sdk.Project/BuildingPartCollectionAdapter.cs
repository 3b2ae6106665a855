using System.Collections;
using System.Collections.Generic;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary>
    /// Provides a read-only sequence of <see cref="Dratalix.Knx.Ets.Sdk.Project.BuildingPart">BuildingPart</see> objects that are children of a
    /// <see cref="Dratalix.Knx.Ets.Sdk.Project.Installation">Installation</see> object.
    /// </summary>
    public class BuildingPartCollectionAdapter :
        DomCollectionAdapter,
        IBuildingPartCollection
    {
        /// <summary>
        /// Typed reference to the object given to the base constructor, and the value exposed
        /// through RawObject.
        /// </summary>
        private global::Knx.Ets.Sdk.Project.BuildingPartCollection m_buildingPartCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingPartCollectionAdapter"/> class.
        /// </summary>
        /// <param name="_buildingPartCollection">The raw <see cref="global::Knx.Ets.Sdk.Project.BuildingPartCollection"/> object.</param>
        public BuildingPartCollectionAdapter(global::Knx.Ets.Sdk.Project.BuildingPartCollection _buildingPartCollection) : base(_buildingPartCollection)
        {
            m_buildingPartCollection = _buildingPartCollection;
        }

        /// <summary>
        /// Gets the raw <see cref="Dratalix.Knx.Ets.Sdk.Project.BuildingPartCollection"/> object.
        /// </summary>
        public global::Knx.Ets.Sdk.Project.BuildingPartCollection RawObject => m_buildingPartCollection;

        /// <summary>
        /// Gets the <see cref="Dratalix.Knx.Ets.Sdk.Project.BuildingPart">BuildingPart</see> object at the specified position in this collection.
        /// </summary>
        /// <value>
        /// The <see cref="Dratalix.Knx.Ets.Sdk.Project.BuildingPart">BuildingPart</see> object.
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
        public IBuildingPart this[int index]
        {
            get
            {
                // A null slot yields null; otherwise each read builds a new BuildingPartAdapter.
                if (m_buildingPartCollection[index] == null)
                {
                    return null;
                }
                return new BuildingPartAdapter(m_buildingPartCollection[index]);
            }
        }

        /// <summary>
        /// Gets the <see cref="IBuildingPart">BuildingPart</see> object with a specified address.
        /// </summary>
        /// <value>
        /// The <see cref="IBuildingPart">BuildingPart</see> object.
        /// </value>
        /// <remarks>
        /// This member is required for C# 4.0 (and .NET 4.0) compatibility.
        /// </remarks>
        public IBuildingPart this[ushort address]
        {
            // With an int argument the position indexer wins overload resolution; pass a ushort to
            // look up by address.
            get
            {
                // The raw address lookup is read twice, once to test for null and once to wrap.
                if (m_buildingPartCollection[address] == null)
                {
                    return null;
                }
                return new BuildingPartAdapter(m_buildingPartCollection[address]);
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;">IEnumerator&lt;T&gt;</see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Dratalix.Knx.Ets.Sdk.Project.IBuildingPart> GetEnumerator()
        {
            // Runs lazily on the first MoveNext, with a new raw enumerator for every enumeration.
            IEnumerator<global::Knx.Ets.Sdk.Project.BuildingPart> buildingPartEnumerator = m_buildingPartCollection.GetEnumerator();
            while (buildingPartEnumerator.MoveNext())
            {
                // Null elements are yielded as null so the count stays equal to the raw
                // collection's.
                yield return buildingPartEnumerator.Current != null ?
                    new BuildingPartAdapter(buildingPartEnumerator.Current) :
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
            // Delegates so both enumeration paths wrap elements identically.
            return GetEnumerator();
        }
    }
}
