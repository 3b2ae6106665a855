/*
 * Two predicates over EnumAddressing that tell whether a mode includes group control and whether
 * it includes device control.
 */
namespace Dratalix.CS.DaliGwDca
{
    //! Helper for the values of the ETS database.
    public static class DbHelper
    {
        #region Public methods

        public static bool AddressingHasGroupControl(EnumAddressing _eAddressing)
        {
            // Group control counts as present for every mode except these two, so any other
            // enumeration value counts as having groups.
            return (_eAddressing != EnumAddressing.CentralControl) && (_eAddressing != EnumAddressing.DeviceControl);
        }

        public static bool AddressingHasDeviceControl(EnumAddressing _eAddressing)
        {
            // Device control is an explicit list of three modes.
            return (_eAddressing == EnumAddressing.GroupControl16AndDeviceControl) || (_eAddressing == EnumAddressing.GroupControl32AndDeviceControl) || (_eAddressing == EnumAddressing.DeviceControl);
        }
        #endregion
    }
}
