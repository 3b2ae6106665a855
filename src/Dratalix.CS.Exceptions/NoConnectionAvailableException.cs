using System;

namespace Dratalix.CS.Exceptions
{
    //! No connection (device management) to the device is available.
    public class NoConnectionAvailableException : Exception
    {
        public const string sMESSAGE = "No connection to the device available.";

        public NoConnectionAvailableException()
            : base(sMESSAGE)
        {
        }

        public static string GetMessage()
        {
            return sMESSAGE;
        }
    }
}
