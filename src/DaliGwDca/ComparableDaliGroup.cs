using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
    /// <summary>
    /// Wraps an IDaliGroup so groups can be sorted. The non-generic CompareTo orders by instance
    /// number, and Name order is available through the two-argument overload.
    /// </summary>
    public class ComparableDaliGroup : IComparable
    {
        public enum EnumCompareBy { InstanceNumber, Name }

        private IDaliGroup m_daliGroup;

        public IDaliGroup DaliGroup
        {
            get
            {
                return m_daliGroup;
            }
            set
            {
                m_daliGroup = value;
            }
        }

        public ComparableDaliGroup(IDaliGroup _daliGroup)
        {
            m_daliGroup = _daliGroup;
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="_obj">An object to compare with this instance.</param>
        /// <returns>Value Condition Less than zero This instance precedes _obj in the sort order. Zero This instance occurs in the same position in the sort order as _obj. Greater than zero This instance follows _obj in the sort order.</returns>
        public int CompareTo(object _obj)
        {
            // A null argument returns -1, so this instance sorts before null.
            if (_obj == null)
            {
                return -1;
            }
            // Any non-null object that is not a ComparableDaliGroup throws instead of comparing.
            ComparableDaliGroup compDaliGroup = _obj as ComparableDaliGroup;
            if (compDaliGroup != null)
            {
                return CompareTo(compDaliGroup, EnumCompareBy.InstanceNumber);
            }
            throw new ArgumentNullException("_obj", @"Object is not a ComparableDaliGroup");
        }

        public int CompareTo(ComparableDaliGroup _compDaliGroup, EnumCompareBy _eCompareBy)
        {
            int iResult = 0;

            switch (_eCompareBy)
            {
                case EnumCompareBy.InstanceNumber :
                    iResult = CompareByInstanceNumberTo(_compDaliGroup);
                break;

                case EnumCompareBy.Name :
                    iResult = CompareByNameTo(_compDaliGroup);
                break;

                // An undefined EnumCompareBy value leaves the result at 0, so both groups count as
                // equal.
                default:
                break;
            }

            return iResult;
        }

        /// <summary>
        /// Compares the current <see cref="IDaliGroup.InstanceNumber">IDaliGroup.Instancenummer</see> with another <see cref="ComparableDaliGroup">ComparableDaliGroup</see> and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="_compDaliGroup">An object to compare with this instance.</param>
        /// <returns>Value Condition Less than zero This instance precedes _compa in the sort order. Zero This instance occurs in the same position in the sort order as _compa. Greater than zero This instance follows _compa in the sort order.</returns>
        public int CompareByInstanceNumberTo(ComparableDaliGroup _compDaliGroup)
        {
            // Stays -1 when this group or the other wrapper is null, so this instance sorts first.
            int iResult = -1;

            if ((m_daliGroup != null) && (_compDaliGroup != null))
            {
                uint nInstanceNumber = m_daliGroup.InstanceNumber;

                // UInt32.MaxValue means "no instance number". Real numbers sort before it: 5 vs
                // MaxValue gives -1, MaxValue vs 5 gives 1, and two MaxValues give 0.
                if ((nInstanceNumber != UInt32.MaxValue) && (_compDaliGroup.DaliGroup.InstanceNumber != UInt32.MaxValue))
                {
                    // General compare Check
                    iResult = nInstanceNumber.CompareTo(_compDaliGroup.DaliGroup.InstanceNumber);
                }
                else if ((nInstanceNumber != UInt32.MaxValue) && (_compDaliGroup.DaliGroup.InstanceNumber == UInt32.MaxValue))
                {
                    // natural number are greater
                    iResult = -1;
                }
                else if ((nInstanceNumber == UInt32.MaxValue) && (_compDaliGroup.DaliGroup.InstanceNumber != UInt32.MaxValue))
                {
                    // natural number are greater
                    iResult = 1;
                }
                else
                {
                    // both not available, same position
                    iResult = 0;
                }
            }

            return iResult;
        }

        /// <summary>
        /// Compares the current <see cref="IDaliGroup.Name">IDaliGroup.Name</see> with another <see cref="ComparableDaliGroup">ComparableDaliGroup</see> and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="_compDaliGroup">An object to compare with this instance.</param>
        /// <returns>Value Condition Less than zero This instance precedes _compa in the sort order. Zero This instance occurs in the same position in the sort order as _compa. Greater than zero This instance follows _compa in the sort order.</returns>
        public int CompareByNameTo(ComparableDaliGroup _compDaliGroup)
        {
            // Stays -1 when this group or the other wrapper is null, and also when only this name
            // is null or empty. This puts unnamed groups before named ones.
            int iResult = -1;

            if ((m_daliGroup != null) && (_compDaliGroup != null))
            {
                string sName_A = GetNameFromDaliGroup(m_daliGroup);
                string sName_B = GetNameFromDaliGroup(_compDaliGroup.DaliGroup);

                if (!String.IsNullOrEmpty(sName_A))
                {
                    // String.CompareTo is culture-sensitive. A non-empty name compared with a null
                    // or empty one is positive, so the named group sorts after it.
                    iResult = sName_A.CompareTo(sName_B);

                    // Equal names fall back to instance number so the order stays deterministic.
                    if (iResult == 0)
                    {
                        iResult = CompareByInstanceNumberTo(_compDaliGroup);
                    }
                }
                else if (String.IsNullOrEmpty(sName_B))
                {
                    // Two unnamed groups are ordered by instance number.
                    iResult = CompareByInstanceNumberTo(_compDaliGroup);
                }
            }

            return iResult;

        }

        private string GetNameFromDaliGroup(IDaliGroup _daliGroup)
        {
            return _daliGroup.Name;
        }
    }
}
