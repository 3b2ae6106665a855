/*
 * Both members defer to the wrapped AssignRealToVirtualCommand, so this action is executable
 * exactly when that command is.
 */
using Dratalix.CS.Exceptions;

// Disable IntelliSense warning CS0067.
#pragma warning disable 67

namespace Dratalix.CS.DaliGwDca
{
    public partial class AssignRealToVirtualAction
    {
        public override bool CanExecute(object _parameter)
        {
            return m_commandAssignRealToVirtual.CanExecute(_parameter);
        }

        public override void Execute(object _parameter)
        {
            m_commandAssignRealToVirtual.Execute(_parameter);
        }
    }
}
