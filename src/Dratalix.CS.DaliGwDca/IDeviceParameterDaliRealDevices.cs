/*
 * Gives access to real device entries by uint number and resets all of them to their defaults in
 * one call.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IDeviceParameterDaliRealDevices : ICanFireDebugMsgEvent
    {
        #region Methods

        IDeviceParameterDaliRealDevice GetRealDevice(uint _nNumber);
        void ResetToDefault();

        #endregion
    }
}
