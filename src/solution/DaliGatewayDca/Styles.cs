using System.Linq;
using MigraDocCore.DocumentObjectModel;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Defines the styles that are used in this document
    /// </summary>
    public class Styles
    {
        /// <summary>
        /// Must run before any content refers to these style names. Each base style has to exist
        /// before a style is derived from it, so the order of the AddStyle calls matters.
        /// </summary>
        public static void DefineStyles(MigraDocCore.DocumentObjectModel.Document document)
        {
            // Get the predefined style Normal.
            MigraDocCore.DocumentObjectModel.Style style = document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.Font.Name = "Segoe UI";
            // Set on Normal, so every derived style below inherits black text unless it overrides
            // the color.
            style.Font.Color = MigraDocCore.DocumentObjectModel.Colors.Black;


            document.Styles.AddStyle("TextNormalBold", "Normal").Font.Bold = true;
            document.Styles.AddStyle("TextNormalCenterd", "Normal").ParagraphFormat.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center;
            // Derived from TextNormalBold, so it inherits bold and only adds centering.
            document.Styles.AddStyle("TextNormalBoldCentered", "TextNormalBold").ParagraphFormat.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center;

            style = document.Styles.AddStyle("Text1", "Normal");
            style.Font.Size = 14;
            style.ParagraphFormat.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left;
            // Inherits left alignment from Text1 and overrides only the size, 11 instead of 14
            // points.
            document.Styles.AddStyle("Text2", "Text1").Font.Size = 11;

            document.Styles.AddStyle("TextBold1", "Text1").Font.Bold = true;
            document.Styles.AddStyle("TextBold2", "Text2").Font.Bold = true;

            var styleTextSpaced1 = document.Styles.AddStyle("TextSpaced1", "Text1");
            // 3 points above and below. The same spacing is repeated for each spaced variant.
            styleTextSpaced1.ParagraphFormat.SpaceBefore = 3;
            styleTextSpaced1.ParagraphFormat.SpaceAfter = 3;

            var styleTextSpaced2 = document.Styles.AddStyle("TextSpaced2", "Text2");
            styleTextSpaced2.ParagraphFormat.SpaceBefore = 3;
            styleTextSpaced2.ParagraphFormat.SpaceAfter = 3;

            var styleTextBoldSpaced1 = document.Styles.AddStyle("TextBoldSpaced1", "TextBold1");
            styleTextBoldSpaced1.ParagraphFormat.SpaceBefore = 3;
            styleTextBoldSpaced1.ParagraphFormat.SpaceAfter = 3;

            var styleTextBoldSpaced2 = document.Styles.AddStyle("TextBoldSpaced2", "TextBold2");
            styleTextBoldSpaced2.ParagraphFormat.SpaceBefore = 3;
            styleTextBoldSpaced2.ParagraphFormat.SpaceAfter = 3;


            // Heading1 to Heading9 are predefined styles with an outline level. An outline level
            // other than BodyText automatically creates the outline (or bookmarks) 
            // in PDF.

            style = document.Styles["Heading1"];
            style.Font.Size = 16;
            style.Font.Bold = true;
            style.ParagraphFormat.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 6;
            style.ParagraphFormat.KeepWithNext = true;

            // Based on Heading1, so it inherits bold, the 6 point spacing and KeepWithNext, while
            // overriding size and alignment.
            var styleHeader2 = document.Styles.AddStyle("Heading2", "Heading1");
            styleHeader2.Font.Size = 14;
            styleHeader2.ParagraphFormat.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left;

            var styleHeader3 = document.Styles.AddStyle("Heading3", "Heading1");
            styleHeader3.Font.Size = 11;
            styleHeader3.ParagraphFormat.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left;
            // Gives third-level headings more space above than the 6 points inherited from
            // Heading1.
            styleHeader3.ParagraphFormat.SpaceBefore = 12;

            // Legend takes Heading2's size, alignment and bold, with extra space before.
            style = document.Styles.AddStyle("Legend", "Heading2");
            style.ParagraphFormat.SpaceBefore = 18;

            // Add a right aligned tab stop to the predefined style Header
            document.Styles["Header"]
                .ParagraphFormat
                .AddTabStop("16cm", MigraDocCore.DocumentObjectModel.TabAlignment.Right);

            // Add a centered tab stop to the predefined style Footer
            document.Styles["Footer"]
                .ParagraphFormat
                .AddTabStop("8cm", MigraDocCore.DocumentObjectModel.TabAlignment.Center);
        }
    }
}
