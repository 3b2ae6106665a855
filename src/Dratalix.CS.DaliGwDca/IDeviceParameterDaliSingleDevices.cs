/*
 * Offers a byte-sized Count of single devices and lookup by uint number; it declares no
 * ResetToDefault, unlike the scene list.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IDeviceParameterDaliSingleDevices : ICanFireDebugMsgEvent
    {
        #region Properties

        byte Count { get; }
        #endregion

        #region Methods

        IDeviceParameterDaliSingleDevice GetSingleDevice(uint _nNumber);
        #endregion
    }
}
