/*
 * Describes one DALI single device entry, identified by a read-only Number. DeviceType and SubType
 * are get-only here, yet each has a reset method. Through this interface they change only via
 * SetDeviceTypeToDefault, SetSubTypeToDefault or ResetToDefault.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IDeviceParameterDaliSingleDevice : ICanFireDebugMsgEvent
    {
        #region Properties

        uint Number { get; }
        byte ShortAddress { get; set; }
        EnumDaliDeviceType DeviceType { get; }
        byte SubType { get; }
        string Name { get; set; }
        bool IsAssigned { get; set; }
        EnumDaliDeviceCommissioningState CommissioningState { get; set; }
        #endregion

        #region Methods

        long GetNameMaxSizeInByte();
        void ResetToDefault();
        void SetShortAddressToDefault();
        void SetDeviceTypeToDefault();
        void SetSubTypeToDefault();
        void SetNameToDefault();
        void SetAssignmentStateToDefault();
        void SetCommissioningStateToDefault();
        #endregion
    }
}
