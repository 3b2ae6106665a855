/*
 * Wraps an AssignRealToVirtualCommand built from the given assignment manager.
 */
using System.Windows.Input;
using Dratalix.CS.Exceptions;
using Mvvm.Framework;

// Disable IntelliSense warning CS0067.
#pragma warning disable 67

namespace Dratalix.CS.DaliGwDca
{
    public partial class AssignRealToVirtualAction : CommandBase, ICommand<object>, ICommand
    {
        private AssignRealToVirtualCommand m_commandAssignRealToVirtual;

        public AssignRealToVirtualAction(IDaliAssignmentManager _daliAssignmentManager)
        {
            m_commandAssignRealToVirtual = new AssignRealToVirtualCommand(_daliAssignmentManager);
            // Chains the inner command's completion into OnCommandExecuted, which re-raises it as
            // this action's CommandExecuted.
            m_commandAssignRealToVirtual.CommandExecuted += (OnCommandExecuted);
        }
    }
}
