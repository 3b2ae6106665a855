/*
 * Presents a LineCollection through the ILine-based interface. Each Line coming out is wrapped in
 * a LineAdapter, and each LineAdapter going in is unwrapped back to its Line. Lookups, adds and
 * copies forward to the wrapped collection and convert what it returns, while copies and deletes
 * convert their arguments first. Both conversions are lazy iterators, so wrapping or unwrapping
 * happens only while a sequence is enumerated, and each enumeration builds fresh adapter objects.
 */
using System.Collections;
using System.Collections.Generic;
using Dratalix.Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    public class LineCollectionAdapter : DomCollectionAdapter, ILineCollection
    {
        #region attributes
        
        /// <summary>
        /// Kept with its concrete type, alongside the reference handed to the base constructor, so
        /// members can call LineCollection-specific members directly.
        /// </summary>
        private LineCollection m_lineCollection = null;
        
        #endregion
        
        #region constructors
        
        public LineCollectionAdapter(LineCollection _lineCollection) : base(_lineCollection)
        {
            this.m_lineCollection = _lineCollection;
        }
        
        #endregion

        #region ILineCollection members
        
        public ILine this[int index]
        {
            get
            {
                // The underlying indexer is read twice, once for the null check and once to wrap
                // the result. A miss yields null, and a hit yields a new LineAdapter on every
                // read, so two reads never return the same wrapper instance.
                return this.m_lineCollection[index] == null ? null : new LineAdapter(this.m_lineCollection[index]);
            }
        }
        
        public ILine this[string name]
        {
            get
            {
                return this.m_lineCollection[name] == null ? null : new LineAdapter(this.m_lineCollection[name]);
            }
        }
        public ILine this[ushort address]
        {
            get
            {
                return this.m_lineCollection[address] == null ? null : new LineAdapter(this.m_lineCollection[address]);
            }
        }
        
        /// <summary>
        /// Static, so it comes from the LineCollection type itself, while MaximumAllowedLines comes
        /// from this particular collection.
        /// </summary>
        public static ushort MaximumLines
        {
            get
            {
                return LineCollection.MaximumLines;
            }
        }
        public ushort MaximumAllowedLines
        {
            get
            {
                return this.m_lineCollection.MaximumAllowedLines;
            }
        }
        public IArea Parent
        {
            get
            {
                return new AreaAdapter(this.m_lineCollection.Parent);
            }
        }
        public IEnumerable<ILine> Add(string name, ushort count, IMediumType mediumType = null)
        {
            // mediumType must be a MediumTypeAdapter or null: null flows through as null via ?.,
            // and any other IMediumType implementation throws InvalidCastException. The underlying
            // Add runs now, but its results are only wrapped as the caller enumerates them.
            IEnumerable<Line> enumerable = this.m_lineCollection.Add(name, count, ((MediumTypeAdapter)mediumType)?.RawObject);
            
            return this.GetEnumerable(enumerable);
        }
        public IEnumerable<ILine> Add(string name, IMediumType mediumType = null)
        {
            IEnumerable<Line> enumerable = this.m_lineCollection.Add(name, ((MediumTypeAdapter)mediumType)?.RawObject);
            
            return this.GetEnumerable(enumerable);
        }
        public IEnumerable<ILine> Add(IMediumType mediumType = null)
        {
            IEnumerable<Line> enumerable = this.m_lineCollection.Add(((MediumTypeAdapter)mediumType)?.RawObject);
            
            return this.GetEnumerable(enumerable);
        }
        public IEnumerable<ILine> Copy(IEnumerable<ILine> sourceLines, ushort copyCount)
        {
            // sourceLines is unwrapped lazily. A non-LineAdapter element throws
            // InvalidCastException, and a null element throws NullReferenceException, but only
            // when the underlying Copy reaches that element.
            IEnumerable<Line> enumerable = this.m_lineCollection.Copy(this.GetEnumerable(sourceLines), copyCount);
            
            return this.GetEnumerable(enumerable);
        }
        public void Delete(ILine line)
        {
            // line must be a LineAdapter, and a null line fails when RawObject is read.
            this.m_lineCollection.Delete(((LineAdapter)line).RawObject);
        }
        public void Delete(IEnumerable<ILine> lines)
        {
            this.m_lineCollection.Delete(this.GetEnumerable(lines));
        }
        
        #endregion

        #region private methods
        
        private IEnumerable<ILine> GetEnumerable(IEnumerable<Line> enumerable)
        {
            IEnumerator<Line> enumerator = enumerable.GetEnumerator();

            while (enumerator.MoveNext())
            {
                yield return enumerator.Current != null ? new LineAdapter(enumerator.Current) : null;
            }
        }
        private IEnumerable<Line> GetEnumerable(IEnumerable<ILine> enumerable)
        {
            IEnumerator<ILine> enumerator = enumerable.GetEnumerator();

            while (enumerator.MoveNext())
            {
                yield return ((LineAdapter)(enumerator.Current)).RawObject;
            }
        }
        #endregion

        #region IEnumerable<ILine> members

        public IEnumerator<ILine> GetEnumerator()
        {
            return GetEnumerable(this.m_lineCollection).GetEnumerator();
        }
        
        #endregion
        
        #region IEnumerable members
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
