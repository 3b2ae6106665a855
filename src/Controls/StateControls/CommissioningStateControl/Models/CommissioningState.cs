/*
 * Exposes CommissioningStateControlView under the CommissioningState name, adding no behavior.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class CommissioningState : CommissioningStateControlView
    {
        public CommissioningState()
            : base()
        {

        }
    }

}
