/*
 * Contract for an image combo box item: a read-only Id, normal and selected images, text and
 * arbitrary content.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dratalix.CS.Controls
{
    public interface IComboBoxImageItemObject
	{
        Int32 Id { get; }

        ImageSource ImageSelected { get; set; }
		ImageSource Image { get; set; }
		String Text { get; set; }
		Object Content { get; set; }
	}
}
