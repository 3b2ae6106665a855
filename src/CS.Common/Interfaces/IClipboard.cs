/*
 * Abstracts clipboard writes so callers can work with any implementation.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IClipboard
    {
        void SetText(string _sText);
    }
}
