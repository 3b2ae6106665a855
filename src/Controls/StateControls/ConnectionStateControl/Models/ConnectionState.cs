/*
 * Exposes ConnectionStateControlView under the ConnectionState name, adding no behavior.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class ConnectionState : ConnectionStateControlView
    {
        public ConnectionState() : base()
        {

        }
    }

}
