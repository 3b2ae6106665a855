/*
 * Exposes ETS environment data: an app id, presentation and product cultures each paired with an
 * int LCID, the ETS resources, and the current two-letter ISO language name.
 */
namespace Dratalix.CS.DaliGwDca
{
    using Dratalix.Knx.Ets.Common.Resources;

    using System.Globalization;

    public interface IEtsInfo
    {
        #region Properties

        string AppId { get; }
        CultureInfo PresentationCulture { get; }
        int EtsPresentationLCID { get; }
        CultureInfo ProductCulture { get; }
        int EtsProductLCID { get; }
        IEtsResources EtsResources { get; }
        #endregion

        #region Methods

        string GetActualTwoLetterISOLanguageName();
        #endregion
    }
}
