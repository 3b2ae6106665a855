/*
 * Lets an add-in report its current selection, set left and right status bar text, and request
 * application help.
 */
namespace Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;

using System.Collections.Generic;

public interface IHostNotification
{
    void SelectionChanged(IEnumerable<object> selectedObjects);

    void SetStatusbarText(string textLeft, string textRight);

    void ShowAppHelp();
}
