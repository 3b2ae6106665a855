/*
 * Holds the file extension, the file-dialog filter and the log and error texts used while
 * exporting and importing parameter data. The format strings use String.Format placeholders, so
 * each call must supply one argument more than the highest placeholder index, or String.Format
 * throws a FormatException.
 */
namespace Dratalix.CS.DaliGwDca
{
    public static class ExportImportConstants
    {   
        /// <summary>
        /// The extension includes the leading dot, as Path.GetExtension returns it, so the two can
        /// be compared directly.
        /// </summary>
        public const string sEXTENSION_PARAMETER_EXPORT = ".dgwd";
        /// <summary>
        /// Uses the FileDialog filter syntax, with display text and pattern separated by '|'. The
        /// leading space separates it from any text placed before it.
        /// </summary>
        public const string sFILTER_PARAMETER_EXPORT = " (.dgwd)|*.dgwd";

        // format strings
        public const string sFORMAT_UNSUPPORTED_PARAMETERTYPE = "ETS database parameter type not supported. [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']";
        public const string sFORMAT_PARAMETER_FROM_EXPORT_IS_INCOMPATIBLE = "Parameter from export data is incompatible. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}'; Details: {3}]";
        public const string sFORMAT_PARAMETER_NOT_FOUND_IN_EXPORT = "Parameter not found in export data. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}']";
        public const string sFORMAT_PARAMETER_NOT_HANDLED = "Parameter from export data not handled. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}']";
        public const string sFORMAT_PROCESSING_PARAMETER = "Processing parameter: [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']";

        public const string sSTART_EXPORT = "Starting export";
        public const string sEND_EXPORT = "Export complete";
        public const string sERROR_EXPORT = "Error while saving export data";

        public const string sSTART_IMPORT = "Starting import";
        public const string sEND_IMPORT = "Import complete";
        public const string sERROR_IMPORT = "Error while importing data";
        public const string sLOAD_DATA_FROM_FILE = "Load data from file";
        public const string sGET_DATA_VERSION_FROM_IMPORT_FILE = "Get data version from import file";
        public const string sCHECK_DATA_VERSION = "Check data version";
        public const string sCHECK_LOADED_DATA = "Check loaded data";
        /// <summary>
        /// The data-version message uses plain {0} and {1}, while the identifier messages below
        /// print hex.
        /// </summary>
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_DATA_VERSION = "Loaded data has different data version! [Expected: {0}; Actual: {1}]";
        /// <summary>
        /// X4 prints at least four uppercase hex digits with zero padding, so 0x2A prints as
        /// 0x002A. Wider values print more digits and are not cut.
        /// </summary>
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_MANUFACTURER_ID = "Loaded data has different manufacture id! [Expected: 0x{0:X4}; Actual: 0x{1:X4}]";
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_APPLICATION_NO = "Loaded data has different application number! [Expected: 0x{0:X4}; Actual: 0x{1:X4}]";
        /// <summary>
        /// X2 pads to two hex digits, so 5 prints as 0x05.
        /// </summary>
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_APPLICATION_VERSION = "Loaded data has different application version! [Expected: 0x{0:X2}; Actual: 0x{1:X2}]";
        /// <summary>
        /// The expected side is an unformatted {0}, so it can carry any text, while the actual
        /// version still uses X2.
        /// </summary>
        public const string sFORMAT_LOADED_DATA_HAS_COMPATIBLE_APPLICATION_VERSION = "Loaded data has a compatible application version! [Expected: {0}; Actual: 0x{1:X2}]";
        public const string sFORMAT_LOADED_DATA_HAS_INCOMPATIBLE_APPLICATION_VERSION = "Loaded data has not a compatible application version! [Expected: {0}; Actual: 0x{1:X2}]";
        /// <summary>
        /// Neither placeholder has a format specifier, so the 0x prefix reads correctly only when
        /// the caller passes text that is already hex.
        /// </summary>
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_APPLICATION_FINGERPRINT = "Loaded data has different application fingerprint! [Expected: 0x{0}; Actual: 0x{1}]";
        public const string sMSG_NO_COMPATIBLE_VERSIONS_FOUND = "No compatible application version found!";


        public const string sRESET_PARAS = "Resetting parameters to Default";

    }
}
