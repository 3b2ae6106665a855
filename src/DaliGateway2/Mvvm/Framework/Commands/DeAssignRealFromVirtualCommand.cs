/*
 * Command that removes assignments of the selected devices through the assignment manager.
 */
using System;
using Mvvm.Framework;

// Disable IntelliSense warning CS0067.
#pragma warning disable 67

namespace Dratalix.CS.DaliGwDca
{
    public partial class DeAssignRealFromVirtualCommand : CommandBase
    {
        private IDaliAssignmentManager m_daliAssignmentManager;

        public DeAssignRealFromVirtualCommand(IDaliAssignmentManager _daliAssignmentManager)
        {
            if (_daliAssignmentManager == null)
            {
                // Thrown without a parameter name or message.
                throw new ArgumentNullException();
            }

            m_daliAssignmentManager = _daliAssignmentManager;
        }

        public override bool CanExecute(object _parameter)
        {
            // Availability depends on the assignment manager's current selection state.
            return m_daliAssignmentManager.CanDeAssignSelectedDevices();
        }

        public override void Execute(object _parameter)
        {
            // The event is raised only when the manager reports that de-assigning succeeded, so
            // listeners do not refresh after a failed attempt.
            if (m_daliAssignmentManager.DeAssignSelectedDevices())
            {
                FireEventCommandExecuted();
            }
        }
    }
}
