/*
 * Read-only global state: the DALI system configuration, a global error flag, and one error flag
 * each for DALI systems 1 and 2.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IDeviceParameterGlobal : ICanFireDebugMsgEvent
    {
        #region Properties

        EnumDaliSystemConfiguration DaliSystemConfiguration { get; }
        bool ErrorStateGlobal { get; }
        bool ErrorStateDaliSystem1 { get; }
        bool ErrorStateDaliSystem2 { get; }
        #endregion
    }
}
