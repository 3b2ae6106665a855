/*
 * Forwards text to the clipboard, creating a new CSClipboardWrapper on each call.
 */
using System.Windows;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca.Common
{
    public class ClipboardService : IClipboard
    {
        public void SetText(string _sText)
        {
            new CSClipboardWrapper().SetText(_sText);
        }
    }
}
