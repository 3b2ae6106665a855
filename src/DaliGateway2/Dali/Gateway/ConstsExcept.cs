/*
 * Holds message format strings for exceptions, used with String.Format. Each group joins a private
 * category sentence to a bracketed detail with positional placeholders, so every message starts
 * with its category text. The constants are public so that throwing code anywhere can reference
 * them through the type name, as CallGatewayFunctionCommandBase does.
 */
using System;
using Dratalix.CS.DaliGwDca;

namespace Dratalix.CS.DaliGwDca
{
    public partial class ConstsExcept
    {   
        /// <summary>
        /// Joins the object and member names in the property formats, so "{0}.{1}" with "args" and
        /// "Device" reads 'args.Device'.
        /// </summary>
        public const string sPROPERTY_SEPARATOR = ".";
        // Argument errors (Es kommt entweder overload exception oder ein parameterfehler exception)
        private const string sARGUMENT_IS_NOT_VALID = "Argument is not valid.";
        /// <summary>
        /// {0} is the argument name. With "_sPath" this gives "Argument is not valid. ['_sPath'
        /// must not be empty]".
        /// </summary>
        public const string sFORMAT_ARGUMENT_EMPTY_EXCEPTION = sARGUMENT_IS_NOT_VALID + " ['{0}' must not be empty]";
        /// <summary>
        /// {0} is the argument name and {1} the forbidden value.
        /// </summary>
        public const string sFORMAT_ARGUMENT_EQUALS_EXCEPTION = sARGUMENT_IS_NOT_VALID + " ['{0}' must not be '{1}']";
        public const string sFORMAT_ARGUMENT_FILE_NOT_EXISTS_EXCEPTION = sARGUMENT_IS_NOT_VALID + " [File '{0}' not exists!]";
        public const string sFORMAT_ARGUMENT_DIR_NOT_EXISTS_EXCEPTION = sARGUMENT_IS_NOT_VALID + " [Directory '{0}' not exists]";
        public const string sFORMAT_ARGUMENT_GREATER_THAN_EXCEPTION = sARGUMENT_IS_NOT_VALID + " [Invalid '{0}' must not be greater than '{1}']";
        public const string sFORMAT_ARGUMENT_NOT_SUPPORTED_EXCEPTION = sARGUMENT_IS_NOT_VALID + " ['{0}' not supported]";
        /// <summary>
        /// {0} is the offending value and {1} the enum type name.
        /// </summary>
        public const string sFORMAT_ARGUMENT_INVALID_ENUM_VALUE_EXCEPTION = sARGUMENT_IS_NOT_VALID + " [Value '{0}' not defined in enum '{1}']";
        /// <summary>
        /// {1:X4} prints an integer as four upper-case hex digits, so 255 shows as '0xFF' padded to
        /// '0x00FF'.
        /// </summary>
        public const string sFORMAT_ARGUMENT_INVALID_USHORT_EXCEPTION = sARGUMENT_IS_NOT_VALID + " ['{0}' must not be '0x{1:X4}']";
        public const string sFORMAT_ARGUMENT_INVALID_CONTENT_EXCEPTION = sARGUMENT_IS_NOT_VALID + " ['{0}' has invalid content!]";
        /// <summary>
        /// Needs four arguments: name and value of the first argument, then name and value of the
        /// conflicting one.
        /// </summary>
        public const string sFORMAT_ARGUMENT_INVALID_COMBINATION_EXCEPTION = sARGUMENT_IS_NOT_VALID + " [Argument '{0}'='{1}' can't be combined with '{2}'='{3}']";
        public const string sFORMAT_ARGUMENT_INVALID_ALREADY_ASSIGNED_EXCEPTION = sARGUMENT_IS_NOT_VALID + " ['{0}' is already assigned]";
        /// <summary>
        /// CallGatewayFunctionCommandBase uses this with "_gatewayFunctions", giving "Argument is
        /// not valid. ['_gatewayFunctions' must not be 'null']".
        /// </summary>
        public const string sFORMAT_ARGUMENT_NULL_EXCEPTION = sARGUMENT_IS_NOT_VALID + " ['{0}' must not be 'null']";
        // Argument is out of range
        private const string sARGUMENT_IS_OUT_OF_RANGE = "Argument is out of range.";
        /// <summary>
        /// {0} is the name and {1} the value, e.g. "Argument is out of range. [index = 70]".
        /// </summary>
        public const string sFORMAT_ARGUMENT_OUT_OF_RANGE_EXCEPTION = sARGUMENT_IS_OUT_OF_RANGE + " [{0} = {1}]";
        // Exception errors
        public const string sFORMAT_EXCEPTION = "Exception occurred in {0}: {1}";
        // Invalid calls
        public const string sINCORRECT_FUNCTION_CALL = "Incorrect function call.";
        private const string sINCORRECT_PROPERTY = "Incorrect property.";
        /// <summary>
        /// These report state that must be set up before the call, not a bad argument.
        /// </summary>
        public const string sFORMAT_INVALID_OPERATION_NULL_EXCEPTION = sINCORRECT_FUNCTION_CALL + " ['{0}' is 'null', but it must be initialized before]";
        public const string sFORMAT_INVALID_OPERATION_EMPTY_EXCEPTION = sINCORRECT_FUNCTION_CALL + " ['{0}' is empty, but it must be initialized before]";
        public const string sFORMAT_INVALID_OPERATION_NOT_NULL_EXCEPTION = sINCORRECT_FUNCTION_CALL + " ['{0}' is not 'null', but must be set to 'null' before]";
        /// <summary>
        /// Both placeholders are joined by sPROPERTY_SEPARATOR, so ("args", "Device") reads
        /// 'args.Device'.
        /// </summary>
        public const string sFORMAT_INVALID_OPERATION_PROPERTY_NULL_EXCEPTION = sINCORRECT_PROPERTY + " ['{0}" + sPROPERTY_SEPARATOR + "{1}' is 'null', but it must be initialized before]";
        public const string sFORMAT_INVALID_OPERATION_PROPERTY_NULL_OR_EMPTY_EXCEPTION = sINCORRECT_PROPERTY + " ['{0}" + sPROPERTY_SEPARATOR + "{1}' is 'null' or empty, but it must be initialized before]";
        /// <summary>
        /// {0} in the four DALI-system formats receives the DALI system.
        /// </summary>
        public const string sFORMAT_INVALID_OPERATION_DALI_SYSTEM_NOT_IDLE = sINCORRECT_FUNCTION_CALL + " [DALI system {0} is not idle]";
        public const string sFORMAT_INVALID_OPERATION_DALI_SYSTEM_NOT_LOCKED = sINCORRECT_FUNCTION_CALL + " [Couldn't get lock for DALI system {0}]";
        public const string sFORMAT_INVALID_OPERATION_UPDATE_EVG_SHORTADDRESS_ASSIGMENTS_NOT_ACTIVE = sINCORRECT_FUNCTION_CALL + " [Couldn't update EVG short address assignments for DALI system {0}]";
        public const string sFORMAT_INVALID_OPERATION_UPDATE_EVG_GROUP_ASSIGMENTS_NOT_ACTIVE = sINCORRECT_FUNCTION_CALL + " [Couldn't update EVG group assignments for DALI system {0}]";
        // Not Suppprted
        private const string sNOT_SUPPORTED = "Not supported.";
        /// <summary>
        /// GatewayFunctionsDaliSystem throws this with "m_gatewayFunctionsDaliSystem" when a
        /// command was built without a DALI system.
        /// </summary>
        public const string sFORMAT_NOT_SUPPORTED_EXCEPTION = sNOT_SUPPORTED + " ['{0}' is 'null', while not supported]";
        // Overflow Errors
        private const string sOVERFLOW = "Overflow.";
        public const string sOVERFLOW_EXCEPTION_TO_MANY_SHORT_ADDRESSES = sOVERFLOW + " [To many short addresses]";
        public const string sOVERFLOW_EXCEPTION_TO_MANY_INSTANCE_NUMBERS = sOVERFLOW + " [To many instance numbers]";
        // ResourceReference Errors
        private const string sRESOURCE_REFERENCE_KEY = "Resource reference key not found.";
        /// <summary>
        /// {0} is the unhandled resource key.
        /// </summary>
        public const string sRESOURCE_REFERENCE_KEY_EXCEPTION_KEY_NOT_HANDLED = sRESOURCE_REFERENCE_KEY + " [Key '{0}' not handled]";

        /// <summary>
        /// The class holds no instance state. Because the members are const, their values are
        /// compiled into calling code, so changing a text requires rebuilding the callers.
        /// </summary>
        public ConstsExcept()
            : base()
        {
        }
    }
}
