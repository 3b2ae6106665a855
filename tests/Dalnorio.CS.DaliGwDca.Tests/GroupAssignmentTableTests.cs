/*
 * Assigns the lowest and highest short addresses, rebuilds a table from the resulting Value alone
 * and checks the read-back list, an unassigned address, and that 0 and 65 throw.
 */
using System;
using Dratalix.CS.DaliGwDca;
using Xunit;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The group-assignment table (ETS parameter 97011) that commissioning reads back: bit n-1 stands for short address n.
    public class GroupAssignmentTableTests
    {
        [Fact]
        public void AssignedShortAddressesRoundTripThroughTheTableValue()
        {
            GroupAssignmentTable table = new GroupAssignmentTable();
            table.Assign(1);
            // Short addresses 1 and 64 sit at the two ends of the bit range, so both edges of the
            // value are exercised.
            table.Assign(64);

            GroupAssignmentTable readBack = new GroupAssignmentTable(table.Value);

            Assert.Equal(new byte[] { 1, 64 }, readBack.ListOfAssignedShortAddresses);
            Assert.False(readBack.IsAssigned(2));
            Assert.Throws<ArgumentOutOfRangeException>(() => readBack.Assign(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => readBack.IsAssigned(65));
        }
    }
}
