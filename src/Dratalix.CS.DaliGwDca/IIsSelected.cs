/*
 * Marks an item that carries a settable selection flag.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IIsSelected
    {
        bool IsSelected { get; set; }
    }
}
