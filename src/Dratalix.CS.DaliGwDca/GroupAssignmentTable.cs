namespace Dratalix.CS.DaliGwDca
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// This class <see cref="GroupAssignmentTable"/> defines a storage of assigned shortaddressses (1-64).
    /// </summary>
    public class GroupAssignmentTable : BitArrayExtended
    {
        /// <summary>
        /// Gets the list of assigned <b>DALI</b> short addresses (1-64).
        /// </summary>
        /// <value>
        /// The list of assigned <b>DALI</b> short addresses (1-64).
        /// </value>
        public List<Byte> ListOfAssignedShortAddresses
        {
            get
            {
                // A new list is built on every read, so changing the returned list never changes
                // the table; cache it if reading it in a loop.
                return GetListOfAssignedShortAddresses();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupAssignmentTable" /> class and during the construct the value <c>0ul</c> is used as the table value.
        /// </summary>
        public GroupAssignmentTable() : base(0)
        {
            // Empty CTOR -> using the base CTOR
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupAssignmentTable" /> class and during the construct the provided value is used as the table value.
        /// </summary>
        /// <param name="_lTableValue">The table value, which is an ulong number.</param>
        public GroupAssignmentTable(ulong _lTableValue)
            : base(_lTableValue)
        {
            // Empty CTOR -> using the base CTOR
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupAssignmentTable" /> class and convert the array of bytes (Table of bytes) to a BitArray.
        /// </summary>
        /// <param name="_baTableArray">The table value as an array of bytes.</param>
        public GroupAssignmentTable(Byte[] _baTableArray)
            : base(_baTableArray)
        {
            // Empty CTOR -> using the base CTOR
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupAssignmentTable" /> class and during the construct the provided value is used as the table value.
        /// </summary>
        /// <param name="_Bits">The table value, which is a BitArray.</param>
        public GroupAssignmentTable(BitArray _Bits)
            : base(_Bits)
        {
            // Empty CTOR -> using the base CTOR
        }

        /// <summary>
        /// Gets the list of assigned short addresses.
        /// </summary>
        /// <returns>Returns the list of assigned Dali short addresses (1-64).</returns>
        private List<Byte> GetListOfAssignedShortAddresses()
        {
            List<Byte> lbShortAddresses = new List<Byte>();
            // A table value of zero means nothing is assigned, so the 64 bit reads are skipped and
            // an empty list is returned.
            if (this.Value > 0)
            {
                // Addresses run 1 to 64, so the list always comes back in ascending order. A byte
                // counter cannot wrap before it passes 64.
                for (byte b = 1; b <= 64; b++)
                {
                    if (IsAssigned(b))
                    {
                        lbShortAddresses.Add(b);
                    }
                }
            }

            return lbShortAddresses;
        }

        /// <summary>
        /// Checks if the given short address is assigned to the Dali table of assignments.
        /// </summary>
        /// <param name="_bShortAddress">Short address which one is should be checked.</param>
        /// <returns><c>true</c> if the short address is assigned to the Dali assignment table, otherwise <c>false</c>.</returns>
        public Boolean IsAssigned(Byte _bShortAddress)
        {
            // Check for valid argument
            if (_bShortAddress < 1)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", nameof(_bShortAddress), _bShortAddress));
            }

            // Address 0 and addresses above 64 are rejected before any bit is read, so only bit
            // indexes 0 to 63 are ever requested.
            if (_bShortAddress > 64)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", nameof(_bShortAddress), _bShortAddress));
            }

            // The address is one-based and the bit index zero-based. Address 1 reads bit 0, and
            // address 64 reads bit 63.
            UInt32 nBitIndex;

            // Search for position of the bit property which want to read
            nBitIndex = (UInt32)(_bShortAddress - 1);

            // Read the bit property by given position
            return GetBit(nBitIndex);
        }

        /// <summary>
        /// Assigns the given short address to the Dali table of assignments.
        /// </summary>
        /// <param name="_bShortAddress">Short address which one is should be assigned.</param>
        public void Assign(Byte _bShortAddress)
        {
            // Check for valid argument
            if (_bShortAddress < 1)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", nameof(_bShortAddress), _bShortAddress));
            }

            // Same range rule as IsAssigned, checked before any bit is written.
            if (_bShortAddress > 64)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", nameof(_bShortAddress), _bShortAddress));
            }

            // The same minus-one mapping as IsAssigned must be kept, or Assign and IsAssigned
            // would address different bits.
            UInt32 nBitIndex;

            // Search for position of the bit property which want to set
            nBitIndex = (UInt32)(_bShortAddress - 1);

            // Write/Set the bit property by given position
            SetBit(nBitIndex);
        }
    }
}
