/*
 * Shared constants for parameter export: the schema file name, default values used in exports, and
 * a format string whose four arguments are the item that failed, parameter id, type and value.
 */
namespace Dratalix.CS.DaliGwDca
{
    public static class DataModelConstants
    {
        public const string sFILENAME_SCHEMA_PARAMETER_EXPORT = "ParameterExport.xsd";

        #region export default values
        public const uint nDEFAULT_DATA_VERSION = 0x00000000;
        public const ushort nDEFAULT_MANUFACTURER_ID = 0x0000;
        public const ushort nDEFAULT_APPLICATION_NO = 0x0000;
        public const byte bDEFAULT_APPLICATION_VERSION = 0x00;
        /// <summary>
        /// Unlike the numeric defaults above, the fingerprint default is a four-character string.
        /// </summary>
        public const string sDEFAULT_APPLICATION_FINGERPRINT = "0000";
        #endregion
        
        // format strings
        public const string sFORMAT_CREATING_PARAMETERENTRY = "Could not create {0} for parameter: [Parameter id: '{1}'; Type: '{2}'; Value: '{3}']";
    }
}
