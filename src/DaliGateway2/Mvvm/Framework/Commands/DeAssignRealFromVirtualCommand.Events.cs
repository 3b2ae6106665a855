/*
 * Lets listeners learn that selected devices were de-assigned.
 */
using System;
using Dratalix.CS.Exceptions;

// Disable IntelliSense warning CS0067.
#pragma warning disable 67

namespace Dratalix.CS.DaliGwDca
{
    public partial class DeAssignRealFromVirtualCommand
    {
        public event EventHandler<EventArgs> CommandExecuted;

        public void FireEventCommandExecuted()
        {
            EventArgs e = new EventArgs();
            // Nothing happens without subscribers, and the event args carry no data.
            if (CommandExecuted != null) CommandExecuted(this, e);
        }
    }
}
