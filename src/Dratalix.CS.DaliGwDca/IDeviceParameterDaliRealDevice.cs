/*
 * Describes one real DALI device entry in the device parameters. Its Number is read-only. The
 * addresses, names, commissioning state, device type list and sub-information list can all be set.
 * It can be reset as a whole or field by field.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System.Collections.Generic;

    public interface IDeviceParameterDaliRealDevice : ICanFireDebugMsgEvent
    {
        #region Properties

        uint Number { get; }
        byte ShortAddress { get; set; }
        string Name { get; set; }
        uint LongAddress { get; set; }
        EnumDaliDeviceCommissioningState CommissioningState { get; set; }
        byte AssignedShortAddress { get; set; }
        string AssignedName { get; set; }
        List<EnumDaliDeviceType> DeviceTypes { get; set; }
        List<SubInformationOfDaliDeviceType> SubInfos { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Name and AssignedName each report their own maximum size, returned as a long.
        /// </summary>
        long GetAssignedNameMaxSizeInByte();
        long GetNameMaxSizeInByte();
        void ResetToDefault();
        void SetShortAddressToDefault();
        void SetDeviceTypesToDefault();
        void SetSubInfosToDefault();
        void SetNameToDefault();
        void SetLongAddressToDefault();
        void SetCommissioningStateToDefault();
        void SetAssignedShortAddressToDefault();

        #endregion
    }
}
