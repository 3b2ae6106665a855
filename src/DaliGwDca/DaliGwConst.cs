/*
 * Holds the shared constants of the DALI gateway add-in: bit sizes, display placeholders, KNX
 * address masks, language and help paths, and the message texts used for logging and reports. Most
 * members are compile-time constants, and their composite-format placeholders are filled later by
 * String.Format. A few members are static readonly because their values come from string
 * interpolation.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    ////////////////////////////////////////////////////////////////////////////////
    public static class DaliGwConst
    {
        public const int nBITS_PER_BYTE = 8;
        /// <summary>
        /// Each size is the byte count from sizeof times 8, so Byte gives 8, Int16 gives 16 and
        /// UInt32 gives 32.
        /// </summary>
        public const int nBITSIZEOF_BYTE = sizeof(Byte) * nBITS_PER_BYTE;
        public const int nBITSIZEOF_SBYTE = sizeof(SByte) * nBITS_PER_BYTE;
        public const int nBITSIZEOF_INT16 = sizeof(Int16) * nBITS_PER_BYTE;
        public const int nBITSIZEOF_UINT16 = sizeof(UInt16) * nBITS_PER_BYTE;
        public const int nBITSIZEOF_INT32 = sizeof(Int32) * nBITS_PER_BYTE;
        public const int nBITSIZEOF_UINT32 = sizeof(UInt32) * nBITS_PER_BYTE;


        /// <summary>
        /// This is a leading space followed by an asterisk, so it can be appended directly to a
        /// displayed value.
        /// </summary>
        public const String sMULTI_ASSIGNED_TAG = " *";
        public const String sSHORT_ADDRESS_DUMMY = "-"; // if '-' changes then compare function in DaliDevice.cs must be changed as well!
        public const String sNO_DEVICE_TYPE = "-";
        public const String sSEPARATOR_DEVICE_TYPE = ", ";
        public const String sPREFIX_DEVICE_TYPE = "DT";
        /// <summary>
        /// Four dashes keep an invalid value visibly different from the single-dash placeholders
        /// above.
        /// </summary>
        public const String sVALUE_INVALID = "----";
        /// <summary>
        /// A fixed CR LF pair is used whatever Environment.NewLine is on the host.
        /// </summary>
        public const String sNEW_LINE = "\r\n";

        public const bool fDEFAULT_BLINK_SELECTED = false;

        public const int nMIN_APDU_LENGTH = 15;

        public const UInt16 wMASK_AREA_ADDRESS = 0xF000;
        public const UInt16 wMASK_LINE_ADDRESS = 0x0F00;
        public const UInt16 wMASK_DEVICE_ADDRESS = 0x00FF;

        /// <summary>
        /// These are two-letter ISO names, the same form that CultureInfo.TwoLetterISOLanguageName
        /// returns.
        /// </summary>
        public const String sTWO_LETTER_LANGUAGE_NAME_GERMAN = "de";
        public const String sTWO_LETTER_LANGUAGE_NAME_ENGLISH = "en";
        public const String sTWO_LETTER_LANGUAGE_NAME_FRENCH = "fr";
        /// <summary>
        /// Each folder ends in a backslash, so sHELP_INDEX_HTML can be appended directly, as in
        /// "help\de-DE\index.html".
        /// </summary>
        public const String sRELATIVE_HELP_FOLDER = @"help\";
        public const String sRELATIVE_HELP_FOLDER_ENGLISH = @"help\en-US\";
        public const String sRELATIVE_HELP_FOLDER_GERMAN = @"help\de-DE\";
        public const String sRELATIVE_HELP_FOLDER_FRENCH = @"help\fr-FR\";
        public const String sHELP_INDEX_HTML = @"index.html";

        public const String sFORMAT_DALI_SYSTEM = "DALI system {0}";
        public const String sFORMAT_DALI_SYSTEM_SEPARATOR = ">";
        /// <summary>
        /// This equals sFORMAT_DALI_SYSTEM plus the separator and a space, so system 1 gives "DALI
        /// system 1&gt; ".
        /// </summary>
        public const String sFORMAT_DALI_SYSTEM_WITH_SEPARATOR = "DALI system {0}> ";
        
        /// <summary>
        /// These formats produce the same text that CSEtsInfo builds by interpolation, with {0} as
        /// the type name and {1} as the method name.
        /// </summary>
        public const String sLOG_FUNCTION = "Function '{0}.{1}(...)'";
        public const String sLOG_FUNCTION_CALLED = "Function '{0}.{1}(...)' called";
        public const String sLOG_FUNCTION_CALLED_WITH_PARAMS = "Function '{0}.{1}({2})' called";
        public const String sLOG_FUNCTION_START = "Function '{0}.{1}(...)' Start";
        public const String sLOG_FUNCTION_END = "Function '{0}.{1}(...)' End";
        public const String sLOG_FUNCTION_END_RETURN_VALUE = "Function '{0}.{1}(...)' End; Return value: {2}";

        public const String sLOG_ERROR_READING_DB_PARAMS = "Error occurred during reading parameters from database '{0}'";
        public const String sLOG_ERROR_WRITING_DB_PARAMS = "Error occurred during writing parameters to database '{0}'";
        public const String sLOG_ERROR_READING_DB_PARAMS_REAL_DALI_DEVICES = "{0} errors occurred while reading real DALI devices from database";
        public const String sLOG_ERROR_READING_DB_PARAMS_VIRTUAL_DALI_DEVICES = "{0} errors occurred while reading virtual DALI devices from database";
        public const String sLOG_ERROR_READING_DB_PARAMS_DALI_SCENES = "{0} errors occurred while reading DALI scenes from database";
        
        public const String sLOG_SUCCESS_READING_DB_PARAMS_REAL_DALI_DEVICES = "Reading real DALI devices from database successful";
        public const String sLOG_SUCCESS_READING_DB_PARAMS_VIRTUAL_DALI_DEVICES = "Reading virtual DALI devices from database successful";
        public const String sLOG_SUCCESS_READING_DB_PARAMS_DALI_SCENES = "Reading DALI scenes from database successful";
        /// <summary>
        /// String interpolation already puts the literal 0 into these texts, so each one reads "0
        /// ... found in database" and needs no format argument. Because the interpolated value is
        /// an int, the result cannot be a const, which is why these members are static readonly.
        /// </summary>
        public static readonly String sLOG_INFO_NO_REAL_DALI_DEVICES_FOUND     = $"{0} real DALI devices found in database";
        public static readonly String sLOG_INFO_NO_VIRTUAL_DALI_DEVICES_FOUND  = $"{0} virtual DALI devices found in database";
        public static readonly String sLOG_INFO_NO_DALI_SCENES_FOUND           = $"{0} DALI scenes found in database";
        /// <summary>
        /// Unlike the interpolated members above, these keep {0} as a placeholder, so String.Format
        /// must supply the count.
        /// </summary>
        public const String sLOG_INFO_NUMBER_OF_FOUND_REAL_DALI_DEVICES    = @"{0} real DALI devices found in database";
        public const String sLOG_INFO_NUMBER_OF_FOUND_VIRTUAL_DALI_DEVICES = @"{0} virtual DALI devices found in database";
        public const String sLOG_INFO_NUMBER_OF_FOUND_DALI_SCENES          = @"{0} DALI scenes found in database";

        public const String sLOG_ERROR_CONVERT_DB_ENUM_VALUE = "Wrong Enum Value '{0}': '{1}'";
        public const String sLOG_ERROR_CONVERT_DB_ENUM_NULL = "Enum Value '{0}': '<null>'";
        public const String sLOG_ERROR_CONVERT_DB_ENUM_EXCEPTION = "Exception converting Enum Value '{0}': '{1}'";

        /// <summary>
        /// {0} is the expected version and {1} is the detected version.
        /// </summary>
        public const String sREPORT_ERROR_ETS_VERSION_CONFLICT = "Version conflict. [Expected ETS version={0}; Actual ETS version={1}]";
        public const String sREPORT_ERROR_REASON_MASKVERSION = "Invalid mask version";
        public const String sREPORT_ERROR_REASON_HARDWARE_TYPE = "Invalid hardware type";
        public const String sREPORT_ERROR_REASON_HARDWARE_TYPE_IGNORED = "Invalid hardware type ignored";
        public const String sREPORT_ERROR_REASON_MANUFACTURER_ID = "Invalid manufacturer id";
        public const String sREPORT_ENTRY_ETS_VERSION = "ETS version: {0}";
        public const String sREPORT_ERROR_ETS_VERSION_NOT_DETECTED = "Couldn't detect ETS version";
        public const String sREPORT_ENTRY_APP_LOADED = "App loaded";
        public const String sREPORT_ENTRY_APP_START_INITIALIZATION = "App start initialization";
        /// <summary>
        /// This takes two arguments: the device in {0} and the property text in {1}.
        /// </summary>
        public const String sREPORT_ENTRY_CHECK_DEVICE_PROPERTY_ERROR = "Device property not valid - device {0} - {1}";
        /// <summary>
        /// These three formats put the database value first and the value read from the device
        /// second.
        /// </summary>
        public const String sREPORT_ENTRY_INVALID_HARDWARE_TYPE = "Invalid hardware type: Database [{0}], Device [{1}]";
        public const String sREPORT_ENTRY_INVALID_MANUFACTURER_ID = "Invalid manufacturer id: Database [{0}], Device [{1}]";
        public const String sREPORT_ENTRY_INVALID_MASK_VERSION_ID = "Invalid mask version id: Database [{0}], Device [{1}]";

        public const String sDEBUG_MESSAGE_SEPARATOR = "-------------------------------------------------";
        /// <summary>
        /// The quoted separators are literal, so the current culture's date and time separators
        /// never replace them; HH gives a 24-hour clock.
        /// </summary>
        public const String sFORMAT_DATE_TIME = "dd'.'MM'.'yyyy' 'HH':'mm':'ss";

        public const String sDEV_MGMNT_CONNECT = "Try to connect";
        public const String sDEV_MGMNT_DISCONNECT = "Disconnect";
        public const String sDEV_MGMNT_START_COMMUNICATION = "Start communication";
        public const String sDEV_MGMNT_STOP_COMMUNICATION = "Stop communication";
    }
}
