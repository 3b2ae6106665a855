/*
 * Implements IClipboard with the WPF Clipboard, storing the given string under the Text data
 * format.
 */
using System.Windows;

// Disable IntelliSense warning CS0067.
#pragma warning disable 67

namespace Dratalix.CS.DaliGwDca
{
    public partial class CSClipboardWrapper : IClipboard
    {
        public CSClipboardWrapper()            
        {
        }

        public void SetText(string _sText)
        {
            // WPF clipboard access needs an STA thread, so call this from the UI thread.
            Clipboard.SetData(System.Windows.DataFormats.Text, _sText);
        }
    }
}
