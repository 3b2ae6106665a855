/*
 * Derives from the gateway function state view without adding anything, giving it a second type
 * name.
 */
using Dratalix.CS.DaliGwDca.Controls.StateControls;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class GatewayFunctionState : GatewayFunctionStateControlView
    {
        public GatewayFunctionState()
        {
        }
    }
}
