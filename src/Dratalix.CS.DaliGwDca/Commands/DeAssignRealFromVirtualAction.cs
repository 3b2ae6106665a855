/*
 * Exposes a DeAssignRealFromVirtualCommand as a command of its own. CanExecute and Execute are
 * passed straight to the inner command, which is built from the given assignment manager. When the
 * inner command raises CommandExecuted, this action raises its own CommandExecuted with itself as
 * the sender, so listeners see the action and not the inner command.
 */
using System;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    public class DeAssignRealFromVirtualAction : CommandBase
    {
        public event EventHandler<EventArgs> CommandExecuted;

        private DeAssignRealFromVirtualCommand m_commandDeAssignRealFromVirtual;

        public DeAssignRealFromVirtualAction(IDaliAssignmentManager _daliAssignmentManager)
        {
            m_commandDeAssignRealFromVirtual = new DeAssignRealFromVirtualCommand(_daliAssignmentManager);
            // Without this subscription the action's CommandExecuted would be raised only when
            // FireEventCommandExecuted is called directly.
            m_commandDeAssignRealFromVirtual.CommandExecuted += OnCommandExecuted;
        }

        public override bool CanExecute(object _parameter)
        {
            return m_commandDeAssignRealFromVirtual.CanExecute(_parameter);
        }

        public override void Execute(object _parameter)
        {
            m_commandDeAssignRealFromVirtual.Execute(_parameter);
        }

        private void OnCommandExecuted(object sender, EventArgs e)
        {
            FireEventCommandExecuted();
        }

        /// <summary>
        /// This method is public, so outside code can also raise CommandExecuted without anything
        /// being executed.
        /// </summary>
        public void FireEventCommandExecuted()
        {
            EventArgs eventArgs = new EventArgs();
            CommandExecuted?.Invoke(this, eventArgs);
        }
    }
}
