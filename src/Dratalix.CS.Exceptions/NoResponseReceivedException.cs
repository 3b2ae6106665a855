/*
 * Exception for a device that gave no answer, carrying the fixed message and the failure that
 * caused it as its inner exception.
 */
using System;

namespace Dratalix.CS.Exceptions
{
    //! The device did not answer the connection request.
    public class NoResponseReceivedException : Exception
    {
        public const string sMESSAGE = "No response received from the device.";

        public NoResponseReceivedException(Exception _excInner)
            : base(sMESSAGE, _excInner)
        {
        }

        public static string GetMessage()
        {
            return sMESSAGE;
        }
    }
}
