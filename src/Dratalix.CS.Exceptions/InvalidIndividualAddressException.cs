using System;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.Exceptions
{
    //! The device has no (valid) individual address, so it cannot be reached over the bus.
    public class InvalidIndividualAddressException : Exception
    {
        public const string sFORMAT_INVALID_INDIVIDUAL_ADDRESS = "Individual address of device '{0}' is not valid.";

        public InvalidIndividualAddressException(IDevice _device)
            : base(string.Format(sFORMAT_INVALID_INDIVIDUAL_ADDRESS, _device?.Name))
        {
        }
    }
}
