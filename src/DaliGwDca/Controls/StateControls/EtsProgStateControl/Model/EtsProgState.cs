/*
 * Derives from the ETS programming state view without adding anything, giving it a second type
 * name.
 */
using Dratalix.CS.DaliGwDca.Controls.StateControls;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class EtsProgState : EtsProgStateControlView
    {
        public EtsProgState()
        {
        }
    }
}
