/*
 * Handler whose signature fits EventHandler<DebugMessageEventArgs>, so it can subscribe to
 * DebugMessageEvent.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface ICanHandleDebugMsg
    {
        void OnDebugMessageEvent(object sender, Events.DebugMessageEventArgs e);
    }
}
