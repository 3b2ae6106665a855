/*
 * Writes a parameter export file to the temp folder and reads it back through DataContainer. The
 * first test checks that the version, the application identity, the numeric, raw and text
 * parameters, a nested module block and the group addresses all survive the round trip. The second
 * test corrupts the written text in three ways and expects each import to fail with an
 * InvalidOperationException that wraps an InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dratalix.CS.DaliGwDca;
using Xunit;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The export file (*.dgwd): DataContainer written by the export and read back by the import against the embedded schema ParameterExport.xsd.
    public class ParameterExportFileTests
    {
        /// <summary>
        /// Builds one global block with a number parameter and a raw parameter, one nested module
        /// block with a text parameter, and one group address, then saves them under a fresh GUID
        /// name so test runs do not write to the same file.
        /// </summary>
        private static string WriteExportFile()
        {
            ParameterBlock module = new ParameterBlock();
            module.ParameterBlockId = "MD-1_M-1_MI-2";
            module.ParametersText.Add(new ParameterEntryText("P-2", "Corridor"));
            ParameterBlock global = new ParameterBlock();
            global.ParametersNumber.Add(new ParameterEntryNumber("P-1", 4L));
            global.ParametersRaw.Add(new ParameterEntryRaw("P-3", new byte[] { 0x0A, 0xFF }));
            global.ParameterBlocks = new List<ParameterBlock> { module };
            GroupAddressBlock groupAddresses = new GroupAddressBlock();
            groupAddresses.GroupAddresses.Add(new GroupAddressEntry("GA-1", "Light", 0x0801));
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ExportImportConstants.sEXTENSION_PARAMETER_EXPORT);
            // The data version 3 and the Value "4" of P-1 written here are exact texts that the
            // schema cases below search for and replace.
            new DataContainer(3, new DataBlock("B-1", 0x00FA, 0x1234, 0x12, "ABCD", global, groupAddresses)).SaveTofile(sFile);
            return sFile;
        }

        [Fact]
        public void ExportFileIsReadBackWithTheSameValues()
        {
            string sFile = WriteExportFile();

            DataContainer readBack = new DataContainer(sFile);

            // The version is read both straight from the file and from the loaded container, so
            // both ways of reading it are checked.
            Assert.Equal(3u, DataContainer.GetDataVersionFromFile(sFile));
            Assert.Equal(3u, readBack.DataVersion);
            Assert.Equal((ushort)0x00FA, readBack.DataBlock.ManufacturerId);
            Assert.Equal((ushort)0x1234, readBack.DataBlock.ApplicationNo);
            Assert.Equal((byte)0x12, readBack.DataBlock.ApplicationVersion);
            Assert.Equal("ABCD", readBack.DataBlock.ApplicationFingerprint);
            Assert.Equal(4L, readBack.DataBlock.ParameterBlock.ParametersNumber[0].Value);
            Assert.Equal(new byte[] { 0x0A, 0xFF }, readBack.DataBlock.ParameterBlock.ParametersRaw[0].Value);
            // Assert.Single fails unless exactly one nested block comes back, and it returns that
            // block for the checks that follow.
            ParameterBlock module = Assert.Single(readBack.DataBlock.ParameterBlock.ParameterBlocks);
            Assert.True(module.IsModuleParameter);
            Assert.Equal("MD-1_M-1_MI-2", module.ParameterBlockId);
            Assert.Equal("Corridor", module.ParametersText[0].Value);
            Assert.Equal("Light", readBack.DataBlock.GroupAddresseBlock.GroupAddresses[0].Name);
            File.Delete(sFile);
        }

        /// <summary>
        /// Each case swaps one fragment of the written XML: a non-numeric number value, an element
        /// name changed from ParametersColor to ParametersColour, and the DataVersion attribute
        /// removed; each is expected to break validation.
        /// </summary>
        [Theory]
        [InlineData("Value=\"4\"", "Value=\"four\"")]
        [InlineData("<ParametersColor />", "<ParametersColour />")]
        [InlineData(" DataVersion=\"3\"", "")]
        public void FileThatFailsTheSchemaIsRefused(string _sValid, string _sInvalid)
        {
            string sFile = WriteExportFile();
            // Replace works on the raw text, so if a fragment were missing from the file, the
            // content would stay valid and the test would fail because nothing throws.
            File.WriteAllText(sFile, File.ReadAllText(sFile).Replace(_sValid, _sInvalid));

            InvalidOperationException ex = Assert.Throws<InvalidOperationException>(() => new DataContainer(sFile));

            // The schema failure comes out as the inner exception, and its German message is
            // compared word for word, so changing that text breaks this test.
            InvalidDataException inner = Assert.IsType<InvalidDataException>(ex.InnerException);
            Assert.Equal("Das Format der Daten ist ungültig", inner.Message);
            File.Delete(sFile);
        }
    }
}
