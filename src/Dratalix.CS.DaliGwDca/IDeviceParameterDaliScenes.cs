/*
 * Exposes a byte-sized Count and an IsActive flag for the scene list, lookup of one scene by
 * number, and a reset of all scenes.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IDeviceParameterDaliScenes : ICanFireDebugMsgEvent
    {
        #region Properties

        byte Count { get; }
        bool IsActive { get; }
        #endregion

        #region Methods

        IDeviceParameterDaliScene GetDaliScene(uint _nNumber);
        void ResetToDefault();

        #endregion
    }
}
