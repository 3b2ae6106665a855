/*
 * Abstracts putting a text string onto the clipboard.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
  public partial interface IClipboard
  {
    void SetText(String _sText);
  }
}
