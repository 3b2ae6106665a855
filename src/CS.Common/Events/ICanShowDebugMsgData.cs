namespace Dratalix.CS.DaliGwDca
{
    public interface ICanShowDebugMsgData: ICanShowDebugMsg, ICanFireDebugMsgEvent
    {
        // Clone messages to debug message listener.
        void ShowDebugMsgData(byte[] _baData);
        void ShowDebugMsgData(string _sTitle, byte[] _baData);
    }
}
