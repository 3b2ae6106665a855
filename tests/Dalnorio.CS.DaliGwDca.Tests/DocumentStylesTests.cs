/*
 * Renders a one-section MigraDoc document with the documentation styles to a PDF file in the temp
 * folder. It checks that the result has one page and starts with the PDF signature. It also checks
 * that the header image exists in the images folder beside the test binaries, then deletes the
 * PDF.
 */
using System;
using System.IO;
using Dratalix.CS.DaliGwDca;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using Xunit;
using DocumentStyles = Dratalix.CS.DaliGwDca.Styles;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The documentation PDF (job 22) as far as it loads without the managers: its styles render to a PDF under Mono (a font must be installed).
    public class DocumentStylesTests
    {
        [Fact]
        public void DocumentWithTheDocumentationStylesIsRenderedToPdf()
        {
            Document document = new Document();
            // The paragraph styles used below come from this call.
            DocumentStyles.DefineStyles(document);
            Section section = document.AddSection();
            section.AddParagraph("DALI system 1", "Heading1");
            section.AddParagraph("Group 1", "TextBoldSpaced1");
            section.AddParagraph(DocumentConstants.sTEXT_COMMISSIONED, "Legend");
            // A random file name in the temp folder keeps repeated runs from meeting an earlier
            // file.
            string sFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + DocumentConstants.sEXTENSION_DOCUMENTATION);

            PdfDocumentRenderer renderer = new PdfDocumentRenderer(false) { Document = document };
            renderer.RenderDocument();
            renderer.PdfDocument.Save(sFile);

            Assert.Equal(1, renderer.PdfDocument.PageCount);
            // Only the leading '%PDF' signature of the file's text is compared.
            Assert.StartsWith("%PDF", File.ReadAllText(sFile));
            // The header image is looked up relative to the binaries' base directory, not to the
            // temp folder.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DocumentConstants.sFOLDER_IMAGES, DocumentConstants.sIMAGE_HEADER)));
            File.Delete(sFile);
        }
    }
}
