/*
 * Empty marker object that OnDoWork stores as the worker's result when commissioning completes.
 */
namespace Dratalix.CS.DaliGwDca
{
    public partial class CommissionDevicesWorkerResult
    {
        public CommissionDevicesWorkerResult()
        {
        }
    }
}
