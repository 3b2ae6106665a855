/*
 * Checks that CSEtsInfo takes its languages from the ETS root. The two-letter language name comes
 * from the presentation language and the LCID from the product language. Both are set on
 * Root.Instance before the initialization context is built.
 */
using System.Globalization;
using Dratalix.CS.DaliGwDca;
using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;
using Knx.Ets.Sdk;
using Knx.Ets.Sdk.AddIns.AddInViews;
using Xunit;
using EtsProject = Knx.Ets.Sdk.Project.Project;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! What the DCA learns about ETS when ETS initializes it (CSEtsInfo over the initialization context).
    public class EtsInfoTests
    {
        [Fact]
        public void LanguagesComeFromTheEtsRoot()
        {
            Root.Instance.PresentationLanguage = CultureInfo.GetCultureInfo("de-DE");
            // A product language other than the presentation language, so taking one for the other
            // fails an assertion.
            Root.Instance.ProductLanguage = CultureInfo.GetCultureInfo("fr-FR");
            InitializationContext context = new InitializationContext(new EtsProject("DALI project"));

            CSEtsInfo etsInfo = new CSEtsInfo(new CSLoggerEts("DCA"), new InitializationContextAdapter(context), "M008E-A01CF");

            // de-DE gives 'de': only the two-letter language part is returned, without the region.
            Assert.Equal("de", etsInfo.GetActualTwoLetterISOLanguageName());
            Assert.Equal(CultureInfo.GetCultureInfo("fr-FR").LCID, etsInfo.EtsProductLCID);
        }
    }
}
