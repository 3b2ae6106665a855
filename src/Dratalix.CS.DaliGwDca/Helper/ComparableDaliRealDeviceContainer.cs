/*
 * Wraps a DALI real device container so collections of containers can be sorted by short address
 * or by display name. The untyped CompareTo compares by short address, while the typed overload
 * selects a criterion from EnumCompareBy. Containers whose short address is the invalid value 0
 * sort after addressed ones. Name ties, or two missing names, fall back to the short address. The
 * constructor flag picks AssignedName or Name for both sides of a name comparison.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
    public class ComparableDaliRealDeviceContainer : IComparable
    {
        /// <summary>
        /// When this container is null, every comparer returns its initial -1.
        /// </summary>
        private IDaliRealDeviceContainer m_daliRealDeviceContainer = null;
        private Boolean m_fUseProjectedName = true;

        public IDaliRealDeviceContainer DaliRealDeviceContainer
        {
            get { return m_daliRealDeviceContainer; }
            set { m_daliRealDeviceContainer = value; }
        }

        public ComparableDaliRealDeviceContainer(IDaliRealDeviceContainer _daliRealDeviceContainer, Boolean _fUseProjectedName)
        {
            m_daliRealDeviceContainer = _daliRealDeviceContainer;
            m_fUseProjectedName = _fUseProjectedName;
        }

        /// <summary>
        /// Used by non-generic sorting: null yields -1, an object of another type raises
        /// ArgumentNullException, and a matching wrapper is compared by short address.
        /// </summary>
        public Int32 CompareTo(Object _obj)
        {
            if (_obj == null) { return -1; }
            ComparableDaliRealDeviceContainer comparableDaliRealDeviceContainer = _obj as ComparableDaliRealDeviceContainer;
            if (comparableDaliRealDeviceContainer != null)
            {
                return CompareTo(comparableDaliRealDeviceContainer, EnumCompareBy.ShortAddress);
            }
            else
            {
                throw new ArgumentNullException("_obj", "Object is not a ComparableDaliRealDeviceContainer");
            }
        }

        /// <summary>
        /// An EnumCompareBy value other than the two listed leaves the result at 0, meaning equal.
        /// </summary>
        public Int32 CompareTo(ComparableDaliRealDeviceContainer _compDaliRealDeviceContainer, EnumCompareBy _eCompareBy)
        {
            Int32 nCompareResult = 0;

            switch (_eCompareBy)
            {
                case EnumCompareBy.ShortAddress:
                    nCompareResult = CompareByShortAddressTo(_compDaliRealDeviceContainer);
                    break;

                case EnumCompareBy.Name:
                    nCompareResult = CompareByNameTo(_compDaliRealDeviceContainer);
                    break;
            }

            return (nCompareResult);
        }

        /// <summary>
        /// Ranks addressed containers before unaddressed ones. Example: addresses 9 and 2 give a
        /// positive result, 9 and 0 give -1, 0 and 2 give 1, and 0 and 0 give 0. When this
        /// container or the other wrapper is null, the initial -1 is returned.
        /// </summary>
        public Int32 CompareByShortAddressTo(ComparableDaliRealDeviceContainer _compDaliRealDeviceContainer)
        {
            Int32 nCompareResult = -1;

            if ((m_daliRealDeviceContainer != null) && (_compDaliRealDeviceContainer != null))
            {
                Byte bShortAddress = m_daliRealDeviceContainer.ShortAddress;

                if ((bShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID) && (_compDaliRealDeviceContainer.DaliRealDeviceContainer.ShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID))
                {
                    nCompareResult = bShortAddress.CompareTo(_compDaliRealDeviceContainer.DaliRealDeviceContainer.ShortAddress);
                }
                else if ((bShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID) && (_compDaliRealDeviceContainer.DaliRealDeviceContainer.ShortAddress == DaliConst.bETS_SHORT_ADDRESS_INVALID))
                {
                    nCompareResult = -1;
                }
                else if ((bShortAddress == DaliConst.bETS_SHORT_ADDRESS_INVALID) && (_compDaliRealDeviceContainer.DaliRealDeviceContainer.ShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID))
                {
                    nCompareResult = 1;
                }
                else
                {
                    nCompareResult = 0;
                }
            }

            return (nCompareResult);
        }

        /// <summary>
        /// Compares display names with String.CompareTo and uses the short address as the
        /// tie-breaker. An empty or null own name returns -1 when the other name is present, and
        /// defers to the short address when both are missing. Example: equal names "Office" on
        /// addresses 1 and 6 give -1 through the short-address comparison.
        /// </summary>
        public Int32 CompareByNameTo(ComparableDaliRealDeviceContainer _compDaliRealDeviceContainer)
        {
            Int32 nCompareResult = -1;

            if ((m_daliRealDeviceContainer != null) && (_compDaliRealDeviceContainer != null))
            {
                String sName = GetNameFromDaliRealDeviceContainer(m_daliRealDeviceContainer, m_fUseProjectedName);
                // The other side is named with this instance's flag, not with its own.
                String sCompName = GetNameFromDaliRealDeviceContainer(_compDaliRealDeviceContainer.DaliRealDeviceContainer, m_fUseProjectedName);

                if (String.IsNullOrEmpty(sName) == false)
                {
                    nCompareResult = sName.CompareTo(sCompName);
                    if (nCompareResult == 0) { nCompareResult = CompareByShortAddressTo(_compDaliRealDeviceContainer); }
                }
                else if (String.IsNullOrEmpty(sCompName))
                {
                    nCompareResult = CompareByShortAddressTo(_compDaliRealDeviceContainer);
                }
            }

            return (nCompareResult);
        }

        #region Hilfsmethoden
        private String GetNameFromDaliRealDeviceContainer(IDaliRealDeviceContainer _daliRealDeviceContainer, Boolean _fUseProjectedName)
        {
            return CreateDisplayName(_daliRealDeviceContainer, _fUseProjectedName);
        }

        /// <summary>
        /// Create a string for displaying the device name.
        /// </summary>
        /// <param name="_daliRealDeviceContainer"></param>
        /// <param name="_fUseProjectedName"></param>
        /// <returns>The name as string.</returns>
        public static String CreateDisplayName(IDaliRealDeviceContainer _daliRealDeviceContainer, Boolean _fUseProjectedName)
        {
            // Name is read first and overwritten by AssignedName when the flag is true, so only
            // one of the two properties is ever returned.
            String sName = _daliRealDeviceContainer.Name;
            if (_fUseProjectedName)
            {
                sName = _daliRealDeviceContainer.AssignedName;
            }
            return (sName);
        }
        #endregion

        #region Enumerations
        /// <summary>
        /// ShortAddress is the criterion that the untyped CompareTo uses.
        /// </summary>
        public enum EnumCompareBy
        {
            ShortAddress,
            Name
        };
        #endregion
    }
}
