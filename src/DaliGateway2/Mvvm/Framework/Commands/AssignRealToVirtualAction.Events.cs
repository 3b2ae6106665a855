/*
 * Re-raises the inner command's CommandExecuted as this action's own event, so subscribers see the
 * action as sender.
 */
using System;
using Dratalix.CS.Exceptions;

// Disable IntelliSense warning CS0067.
#pragma warning disable 67

namespace Dratalix.CS.DaliGwDca
{
    public partial class AssignRealToVirtualAction
    {
        public event EventHandler<EventArgs> CommandExecuted;

        void OnCommandExecuted(object sender, EventArgs e)
        {
            // Discards the inner sender and args and raises a fresh event from this action.
            FireEventCommandExecuted();
        }

        public void FireEventCommandExecuted()
        {
            EventArgs e = new EventArgs();
            // With no subscribers nothing happens.
            if (CommandExecuted != null) CommandExecuted(this, e);
        }
    }
}
