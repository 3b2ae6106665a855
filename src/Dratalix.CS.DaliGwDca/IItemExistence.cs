/*
 * Declares a single Boolean query, Exists, for an item.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface IItemExistence
    {
        Boolean Exists();
    }
}
