/*
 * Describes one DALI scene entry: a read-only Number, a name with its own size limit, and a KNX
 * scene number held in a byte, each resettable alone or together.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IDeviceParameterDaliScene : ICanFireDebugMsgEvent
    {
        #region Properties

        uint Number { get; }
        string Name { get; set; }
        byte KnxSceneNumber { get; set; }

        #endregion

        #region Methods

        long GetNameMaxSizeInByte();
        void ResetToDefault();
        void SetNameToDefault();
        void SetKnxSceneNumberToDefault();

        #endregion
    }
}
