namespace Dratalix.CS.DaliGwDca
{
    public interface ICanShowDebugMsg : ICanFireDebugMsgEvent
    {
        // Clone messages to debug message listener.
        void ShowDebugMsg(string _sFormat, params object[] _obj);

    }
}
