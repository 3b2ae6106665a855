/*
 * Forwards debug messages. OnDebugMessageEvent in the main part passes incoming args to this
 * class's own DebugMessageEvent subscribers.
 */
using System;
using Dratalix.CS.DaliGwDca;
using Dratalix.CS.DaliGwDca.Events;

// Disable IntelliSense warning CS0067.
#pragma warning disable 67

namespace Dratalix.CS.DaliGwDca
{
    public abstract partial class CallGatewayFunctionCommandBase
    {
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // A no-op when nobody has subscribed. The original args object is passed on unchanged.
            if (DebugMessageEvent != null) DebugMessageEvent(this, e);
        }

        public void ShowDebugMsg(string _sFormat, params Object[] _obj)
        {
        }
    }
}
