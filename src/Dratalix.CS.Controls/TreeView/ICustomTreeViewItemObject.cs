/*
 * Contract for a custom tree view item: a number, an image that can blink, text, optional texts
 * with a tooltip, a Viewbox icon that can rotate, text-edit flags, a read-only Tag and change
 * notification.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;

namespace Dratalix.CS.Controls
{
    public interface ICustomTreeViewItemObject
	{
		String OptionalNumber { get; set; }
		ImageSource NodeImage { get; set; }
		Boolean NodeImageDoBlink { get; set; }
		String NodeText { get; set; }
		String OptionalText1 { get; set; }
		String OptionalText2 { get; set; }
		String OptionalText2ToolTip { get; set; }
		Viewbox OptionalViewbox { get; set; }
		Boolean OptionalViewboxDoRotate { get; set; }
        Boolean IsEditableNodeText { get; set; }
        Boolean IsEditModeActiveNodeText { get; set; }

        Object Tag { get; }

        event PropertyChangedEventHandler PropertyChanged;
	}
}
