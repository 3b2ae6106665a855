/*
 * Exposes ErrorStateControlView under the ErrorState name, adding no behavior.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class ErrorState : ErrorStateControlView
    {
        public ErrorState() : base()
        {

        }
    }
}
