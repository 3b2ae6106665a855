using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    //
    // A gateway function of the SDK communication interface returns an error.
    //
    public class GatewayFunctionException : Exception
    {
        #region Definitions.
        public const string sFORMAT_GATEWAY_FUNCTION_EXCEPTION = "Error in DALI gateway function. [{0}]";
        #endregion

        #region Constructors / destructor.
        public GatewayFunctionException(Exception _ex)
            : base(string.Format(sFORMAT_GATEWAY_FUNCTION_EXCEPTION, _ex.Message), _ex)
        {
        }
        #endregion
    }
}
