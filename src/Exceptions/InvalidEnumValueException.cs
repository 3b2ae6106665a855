/*
 * Exception for a value that is not defined in an enum; its message names the variable, the
 * integer value and the enum type.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    public class InvalidEnumValueException : Exception
    {
        #region Definitions.
        public const string sFORMAT_INVALID_ENUM_VALUE = "Value of '{0}' is not valid. [Value '{1}' is not defined in Enum '{2}']";

        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// _typeOfEnum must not be null, because its Name is read while building the message,
        /// before the constructor body runs.
        /// </summary>
        public InvalidEnumValueException(string _sVariableName, int _nInvalidEnumValue, Type _typeOfEnum)
            : base(string.Format(sFORMAT_INVALID_ENUM_VALUE, _sVariableName, _nInvalidEnumValue, _typeOfEnum.Name))
        {
        }
        #endregion
    }
}
