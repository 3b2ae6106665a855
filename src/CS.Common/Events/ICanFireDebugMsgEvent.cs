/*
 * Lets a source publish debug messages as a standard .NET event.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public interface ICanFireDebugMsgEvent
    {
        event EventHandler<Events.DebugMessageEventArgs> DebugMessageEvent;
    }
}
