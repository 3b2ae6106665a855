/*
 * Declares BeginUpdate and EndUpdate as a pair, with IsUpdating to query the state between them.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface IIsUpdatable
    {
        void BeginUpdate();
        Boolean IsUpdating();
        void EndUpdate();
    }
}
