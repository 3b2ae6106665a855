/*
 * Wraps a virtual DALI single device so it can be sorted by short address or by name. Non-generic
 * sorting through CompareTo(Object) uses the short address, where the invalid value 0 sorts last.
 * The typed overload also offers a name order that falls back to the short address. Unlike the
 * real-device wrappers, the name is always taken from the device's Name property.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
    public class ComparableDaliSingleDevice : IComparable
    {
        /// <summary>
        /// When this device is null, every comparer returns its initial -1.
        /// </summary>
        private IDaliSingleDevice m_daliDevice = null;

        public IDaliSingleDevice DaliDevice
        {
            get { return m_daliDevice; }
            set { m_daliDevice = value; }
        }

        public ComparableDaliSingleDevice(IDaliSingleDevice _daliDevice)
        {
            m_daliDevice = _daliDevice;
        }

        /// <summary>
        /// Returns -1 for null, throws ArgumentNullException for an object that is not a
        /// ComparableDaliSingleDevice, and otherwise compares by short address.
        /// </summary>
        public Int32 CompareTo(Object _obj)
        {
            if (_obj == null) { return -1; }
            ComparableDaliSingleDevice comparableDaliSingleDevice = _obj as ComparableDaliSingleDevice;
            if (comparableDaliSingleDevice != null)
            {
                return CompareTo(comparableDaliSingleDevice, EnumCompareBy.ShortAddress);
            }
            else
            {
                throw new ArgumentNullException("_obj", "Object is not a ComparableDaliSingleDevice");
            }
        }

        /// <summary>
        /// Criteria other than the two listed leave the result at 0.
        /// </summary>
        public Int32 CompareTo(ComparableDaliSingleDevice _compDaliDevice, EnumCompareBy _eCompareBy)
        {
            Int32 nCompareResult = 0;

            switch (_eCompareBy)
            {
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
        /// Example: addresses 12 and 3 give a positive result, 12 and 0 give -1, 0 and 3 give 1,
        /// and 0 and 0 give 0. A null device or a null other wrapper gives -1.
        /// </summary>
        public Int32 CompareByShortAddressTo(ComparableDaliSingleDevice _compDaliDevice)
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
        /// A present name is compared with String.CompareTo, and ties go to the short address. An
        /// empty own name gives -1 unless the other name is empty too, in which case the short
        /// addresses decide. Example: "Spot" vs "Spot" at addresses 5 and 5 gives 0.
        /// </summary>
        public Int32 CompareByNameTo(ComparableDaliSingleDevice _compDaliDevice)
        {
            Int32 nCompareResult = -1;

            if ((m_daliDevice != null) && (_compDaliDevice != null))
            {
                String sName = GetNameFromDaliSingleDevice(m_daliDevice);
                String sCompName = GetNameFromDaliSingleDevice(_compDaliDevice.DaliDevice);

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
        private String GetNameFromDaliSingleDevice(IDaliSingleDevice _daliDevice)
        {
            return (_daliDevice.Name);
        }
        #endregion

        #region Enumerations
        public enum EnumCompareBy
        {
            ShortAddress,
            Name
        };
        #endregion
    }
}
