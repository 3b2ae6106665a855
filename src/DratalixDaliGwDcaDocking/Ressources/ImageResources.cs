/*
 * Holds the string keys that name image resources, so code refers to these constants rather than
 * repeating the strings.
 */
namespace Dratalix.CS.DaliGwDca
{
    internal class ImageResources
    {
        public const string sImgDummy = "ImgDummy";

        public const string sImgProgress = "ImgProgress";

        public const string sImgWarningYellow = "ImgWarningYellow";
        public const string sImgWarningRed = "ImgWarningRed";

        public const string sImgOK = "ImgOK";
        public const string sImgFailure = "ImgFailure";
        public const string sImgUnknown = "ImgUnknown";
        public const string sImgInfo = "ImgInfo";

        public const string sImgAssign = "ImgAssign";
        public const string sImgDeAssign = "ImgDeAssign";

        public const string sImgDaliCommissioning = "ImgDaliCommissioning";
        public const string sImgDaliTest = "ImgDaliTest";
        public const string sImgHelp = "ImgHelp";
        /// <summary>
        /// The value differs from the constant's name: sImgExportImport holds
        /// "ImgConfigExportImport", so look-ups use that string.
        /// </summary>
        public const string sImgExportImport = "ImgConfigExportImport";

        public const string sImgNotAssigned = "ImgNotAssigned";

        public const string sImgAssigned = "ImgAssigned";
        public const string sImgCommissioningStateCommissioned = "ImgCommissioningStateCommissioned";
        public const string sImgConfigImport = "ImgConfigImport";
        public const string sImgConfigExport = "ImgConfigExport";
        public const string sImgConfigDocumentation = "ImgConfigDocumentation";
    }
}
