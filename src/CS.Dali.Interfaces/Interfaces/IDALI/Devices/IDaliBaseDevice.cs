/*
 * Common contract for a DALI device entry: identity by Guid, name, DALI short and long address,
 * assignment and commissioning state. Ordering, transactional modification and selection come from
 * the inherited interfaces.
 */
using Mvvm.Framework;
using System;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliBaseDevice : IComparable<IDaliBaseDevice>, IModifyableTransaction, IIsSelected
    {
        Guid ID { get; }
        string Name { get; set; }
        bool Error { get; set; }
        uint InstanceNumber { get; set; }
        /// <summary>
        /// ShortAddress is a byte and LongAddress a uint, while the DbConst commissioning table
        /// reserves only three bytes per long address.
        /// </summary>
        byte ShortAddress { get; set; }
        uint LongAddress { get; set; }

        /// <summary>
        /// State according to deployment results
        /// </summary>
        EnumDaliDeviceState State { get; set; }
        EnumDaliDeviceCommissioningState CommissioningState { get; set; }

        bool IsMatchDaliDevice(bool? _fnIsSelected,
                               EnumDaliDeviceState? _enState,
                               EnumDaliDeviceCommissioningState? _enCommissioningState);

        void ResetDaliDeviceState();

        void AssignRealDevice_Old(ref IDaliBaseDevice _realDevice);
    }
}
