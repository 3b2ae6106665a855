/*
 * Declares lookups of WPF brushes and images by enum key, so each implementation decides where
 * every resource comes from.
 */
using System.Windows.Media;

using Dratalix.Knx.Ets.Common.Resources.Enumerations;

namespace Dratalix.Knx.Ets.Common.Resources
{
  public interface IEtsResources
  {
    Brush GetBrush(EtsBrushResource brushResource);
    ImageSource GetImage(EtsImageResource imageResource);
  }
}
