namespace Dratalix.CS.DaliGwDca
{
    public interface ICanShowDebugMsgUpdateFileUsage : ICanShowDebugMsg, ICanFireDebugMsgEvent
    {
        // Clone messages to debug message listener.
        void ShowDebugMsgUpdateFileUsage(string _sFormat, EnumUpdateFileUsage _eUsage);
    }
}
