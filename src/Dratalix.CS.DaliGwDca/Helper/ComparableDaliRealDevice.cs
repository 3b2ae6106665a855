/*
 * Wraps a DALI real device so lists of them can be sorted by instance number, short address or
 * display name. The untyped CompareTo used by non-generic sorting compares by instance number,
 * while the typed overload dispatches on an EnumCompareBy value to one of three comparers. In both
 * number-based comparers an invalid value sorts after every valid one. The name comparer falls
 * back to the short address on ties or when both names are missing. The constructor flag chooses
 * between AssignedName and Name for both sides of a name comparison.
 */
using System;

using Dratalix.CS.DaliGwDca.Properties;

namespace Dratalix.CS.DaliGwDca.Helper
{
    public class ComparableDaliRealDevice : IComparable
    {
        /// <summary>
        /// The wrapped device; when it is null, every comparer returns its initial -1.
        /// </summary>
        private IDaliRealDevice m_daliDevice = null;
        /// <summary>
        /// Set in the constructor; true makes name comparisons use AssignedName, false uses Name.
        /// </summary>
        private Boolean m_fUseProjectedName = true;

        public IDaliRealDevice DaliDevice
        {
            get { return m_daliDevice; }
            set { m_daliDevice = value; }
        }

        public ComparableDaliRealDevice(IDaliRealDevice _daliDevice, Boolean _fUseProjectedName)
        {
            m_daliDevice = _daliDevice;
            m_fUseProjectedName = _fUseProjectedName;
        }

        /// <summary>
        /// Entry point for IComparable sorting. A null argument yields -1, so this instance is
        /// ordered before null; an object that is not a ComparableDaliRealDevice raises
        /// ArgumentNullException instead of being compared.
        /// </summary>
        public Int32 CompareTo(Object _obj)
        {
            if (_obj == null) { return -1; }
            ComparableDaliRealDevice comparableDaliRealDevice = _obj as ComparableDaliRealDevice;
            if (comparableDaliRealDevice != null)
            {
                return CompareTo(comparableDaliRealDevice, EnumCompareBy.InstanceNumber);
            }
            else
            {
                throw new ArgumentNullException("_obj", "Object is not a ComparableDaliRealDevice");
            }
        }

        /// <summary>
        /// Dispatches to the comparer for the requested criterion; an enum value outside the three
        /// listed cases leaves the result at 0, meaning equal.
        /// </summary>
        public Int32 CompareTo(ComparableDaliRealDevice _compDaliDevice, EnumCompareBy _eCompareBy)
        {
            Int32 nCompareResult = 0;

            switch (_eCompareBy)
            {
                case EnumCompareBy.InstanceNumber:
                    nCompareResult = CompareByInstanceNumberTo(_compDaliDevice);
                    break;

                case EnumCompareBy.ShortAddress:
                    nCompareResult = CompareByShortAddressTo(_compDaliDevice);
                    break;

                case EnumCompareBy.Name:
                    nCompareResult = CompareByNameTo(_compDaliDevice);
                    break;
            }

            return (nCompareResult);
        }

        /// <summary>
        /// Orders by InstanceNumber, treating nINSTANCE_NUMBER_INVALID as greater than any valid
        /// number. Example: 5 vs 12 gives a negative result through UInt32.CompareTo, 5 vs invalid
        /// gives -1, invalid vs 12 gives 1, and invalid vs invalid gives 0.
        /// </summary>
        public Int32 CompareByInstanceNumberTo(ComparableDaliRealDevice _compDaliDevice)
        {
            // Stays -1 when this device or the other wrapper is null.
            Int32 nCompareResult = -1;

            if ((m_daliDevice != null) && (_compDaliDevice != null))
            {
                UInt32 nInstanceNumber = m_daliDevice.InstanceNumber;

                if ((nInstanceNumber != DaliConst.nINSTANCE_NUMBER_INVALID) && (_compDaliDevice.DaliDevice.InstanceNumber != DaliConst.nINSTANCE_NUMBER_INVALID))
                {
                    nCompareResult = nInstanceNumber.CompareTo(_compDaliDevice.DaliDevice.InstanceNumber);
                }
                else if ((nInstanceNumber != DaliConst.nINSTANCE_NUMBER_INVALID) && (_compDaliDevice.DaliDevice.InstanceNumber == DaliConst.nINSTANCE_NUMBER_INVALID))
                {
                    nCompareResult = -1;
                }
                else if ((nInstanceNumber == DaliConst.nINSTANCE_NUMBER_INVALID) && (_compDaliDevice.DaliDevice.InstanceNumber != DaliConst.nINSTANCE_NUMBER_INVALID))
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
        /// Orders by ShortAddress, with the invalid value 0 ranked after every valid address.
        /// Example: 3 vs 7 gives a negative result, 3 vs 0 gives -1, 0 vs 7 gives 1, and 0 vs 0
        /// gives 0.
        /// </summary>
        public Int32 CompareByShortAddressTo(ComparableDaliRealDevice _compDaliDevice)
        {
            Int32 nCompareResult = -1;

            if ((m_daliDevice != null) && (_compDaliDevice != null))
            {
                Byte bShortAddress = m_daliDevice.ShortAddress;

                if ((bShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID) && (_compDaliDevice.DaliDevice.ShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID))
                {
                    nCompareResult = bShortAddress.CompareTo(_compDaliDevice.DaliDevice.ShortAddress);
                }
                else if ((bShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID) && (_compDaliDevice.DaliDevice.ShortAddress == DaliConst.bETS_SHORT_ADDRESS_INVALID))
                {
                    nCompareResult = -1;
                }
                else if ((bShortAddress == DaliConst.bETS_SHORT_ADDRESS_INVALID) && (_compDaliDevice.DaliDevice.ShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID))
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
        /// Compares display names with String.CompareTo and breaks ties by short address. If this
        /// name is null or empty the result stays -1 unless the other name is also null or empty,
        /// in which case the short addresses decide. A non-empty name compared with an empty one
        /// gives a positive result, so nameless devices come first. Example: "Desk" vs "Desk" at
        /// addresses 4 and 2 gives a positive result from the short-address comparison.
        /// </summary>
        public Int32 CompareByNameTo(ComparableDaliRealDevice _compDaliDevice)
        {
            Int32 nCompareResult = -1;

            if ((m_daliDevice != null) && (_compDaliDevice != null))
            {
                // Both names are built with this instance's flag, so the other wrapper's own flag
                // has no effect here.
                String sName = GetNameFromDaliRealDevice(m_daliDevice, m_fUseProjectedName);
                String sCompName = GetNameFromDaliRealDevice(_compDaliDevice.DaliDevice, m_fUseProjectedName);

                if (String.IsNullOrEmpty(sName) == false)
                {
                    nCompareResult = sName.CompareTo(sCompName);
                    if (nCompareResult == 0) { nCompareResult = CompareByShortAddressTo(_compDaliDevice); }
                }
                else if (String.IsNullOrEmpty(sCompName))
                {
                    nCompareResult = CompareByShortAddressTo(_compDaliDevice);
                }
            }

            return (nCompareResult);
        }

        #region Hilfsmethoden
        private String GetNameFromDaliRealDevice(IDaliRealDevice _daliDevice, Boolean _fUseProjectedName)
        {
            return CreateDisplayName(_daliDevice, _fUseProjectedName);
        }

        /// <summary>
        /// Create a string for displaying the device types.
        /// </summary>
        /// <param name="_realDevice"></param>
        /// <returns>The device types as string.</returns>
        public static String CreateDisplayDeviceTypes(IDaliRealDevice _realDevice)
        {
            // All formatting is done by DaliHelper; this wrapper only fixes the extra arguments it
            // passes.
            return DeviceTypesAsString(_realDevice);
        }

        /// <summary>
        /// Create a string for displaying the device name.
        /// </summary>
        /// <param name="_realDevice"></param>
        /// <param name="_fUseProjectedName"></param>
        /// <returns>The name as string.</returns>
        public static String CreateDisplayName(IDaliRealDevice _realDevice, Boolean _fUseProjectedName)
        {
            // Name is read first and replaced by AssignedName when the flag is set, so the result
            // is null or empty whenever the chosen property is; the name comparer handles that
            // case.
            String sName = _realDevice.Name;
            if (_fUseProjectedName)
            {
                sName = _realDevice.AssignedName;
            }
            return (sName);
        }

        private static String DeviceTypesAsString(IDaliRealDevice _realDevice)
        {
            return Dratalix.CS.DaliGwDca.DaliHelper.DaliRealDeviceTypesAsString(_realDevice, "", " ", false);
        }
        #endregion

        #region Enumerations
        /// <summary>
        /// Criteria for the typed CompareTo; InstanceNumber is the one the untyped CompareTo uses.
        /// </summary>
        public enum EnumCompareBy
        {
            InstanceNumber,
            ShortAddress,
            Name
        };
        #endregion
    }
}
