/*
 * Tracks short addresses 1 to 64 as single bits in a BitArrayExtended, with address n stored at
 * zero-based bit n - 1, and turns those bits back into a list of addresses. IsEmpty and Empty use
 * the same range check and the same address-to-bit mapping. The list property scans all 64
 * addresses again each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Dratalix.CS.DaliGwDca
{
    public class EmptyContainerTable : BitArrayExtended
    {
        public List<byte> ListOfEmptyContainerShortAddresses
        {
            get
            {
                return GetListOfEmptyContainerShortAddresses();
            }
        }

        // Konstruktoren
        public EmptyContainerTable()
            : base(0)
        {
        }

        public EmptyContainerTable(ulong _lTableValue)
            : base(_lTableValue)
        {
        }

        public EmptyContainerTable(byte [] _baTableArray)
            : base (_baTableArray)
        {
        }

        public EmptyContainerTable(BitArray _Bits)
            : base(_Bits)
        {
        }

        // Methoden
        private List<byte> GetListOfEmptyContainerShortAddresses()
        {
            List<byte> liResult = new List<byte>();

            // When the base Value is not positive, the scan is skipped and an empty list is
            // returned.
            if (Value > 0)
            {
                // Walks the addresses upward, so results come out in ascending order. Address n is
                // added when IsEmpty(n), which is GetBit(n - 1), is true; for example, true bits 0
                // and 3 give addresses 1 and 4.
                for(byte bCount = 1; bCount <= 64; bCount++)
                {
                    if (IsEmpty(bCount))
                    {
                        liResult.Add(bCount);
                    }
                }
            }
            return liResult;
        }

        public bool IsEmpty(byte _bShortAddress)
        {
            // Addresses outside 1 to 64, including 0, throw ArgumentOutOfRangeException before any
            // bit is read.
            if (_bShortAddress < 1)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", "_bShortAddress", _bShortAddress));            
            }
            if (_bShortAddress > 64)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", "_bShortAddress", _bShortAddress));
            }

            // Address 1 maps to bit 0 and address 64 maps to bit 63.
            uint nPosition = _bShortAddress - 1u; // Verschiebung um eine Stelle
            return GetBit(nPosition);
        }

        public void Empty(byte _bShortAddress)
        {
            if (_bShortAddress < 1)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", "_bShortAddress", _bShortAddress));
            }
            if (_bShortAddress > 64)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", "_bShortAddress", _bShortAddress));
            }

            uint nPosition = _bShortAddress - 1u; // Verschiebung um eine Stelle
            // Passes SetBit the same zero-based position that IsEmpty reads, so both methods agree
            // on every address.
            SetBit(nPosition);
        }
    }
}
