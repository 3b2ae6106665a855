/*
 * Identifies a function call by two Int32 values, a type and an id.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface IFunctionCall
    {
        #region Properties

        Int32 FunctionType { get; }
        Int32 FunctionId { get; }
        #endregion
    }
}
