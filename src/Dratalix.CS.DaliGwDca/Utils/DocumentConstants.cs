/*
 * Holds the fixed image names, marker texts, format strings and sizes used to lay out a PDF
 * documentation file with MigraDocCore. Sizes are stored as unit strings such as "25mm" rather
 * than as numbers. The column width lists are static fields holding mutable lists, so a change
 * made through any of them is seen by every later reader.
 */
using MigraDocCore.DocumentObjectModel;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public static class DocumentConstants
    {
        // Image names
        public const string sFOLDER_IMAGES = "Images";
        public const string sIMAGE_HEADER = "DocumentationLogo.png";
        public const string sIMAGE_COMMISSIONED    = "Commissioned.png";
        public const string sIMAGE_ASSIGNED        = "Assigned.png";
        public const string sIMAGE_NOTCOMMISSIONED = "NotCommissioned.png";

        // Text elements inside images
        public const string sHEIGHT_STATE_IMAGE     = "3mm";

        // Text elements below images
        public const string sTEXT_UNKNOWN = " ???";
        public const string sTEXT_COMMISSIONED = " +";
        public const string sTEXT_ASSIGNED = " /";
        public const string sTEXT_NOTCOMMISSIONED = " -";

        public const string sEXTENSION_DOCUMENTATION = ".pdf";
        /// <summary>
        /// Builds a filter in the "description|pattern" form used by file dialogs; with ".pdf" it
        /// becomes " (.pdf)|*.pdf", leading space included.
        /// </summary>
        public const string sFILTER_DOCUMENTATION    = " (" + DocumentConstants.sEXTENSION_DOCUMENTATION + ")|*" + DocumentConstants.sEXTENSION_DOCUMENTATION;

        // Page layout
        public const string sFORMAT_DATE             = @"dd. MMMMMMMMMMMMMMMMMMMM yyyy";
        public const string sFORMAT_TIME             = @"HH:mm";
        public const string sTEXT_PAGENUM_SEPARATOR = @"/";
        public const string sTOP_MARGIN_PAGE        = "25mm";

        /// <summary>
        /// Header widths sum to 135 + 5 + 20 = 160mm, matching the 160mm total of the table width
        /// lists below.
        /// </summary>
        public const string sWIDTH_HEADER_COLUMN_1  = "135mm";
        public const string sWIDTH_HEADER_COLUMN_2  = "5mm";
        public const string sWIDTH_HEADER_COLUMN_3  = "20mm";

        /// <summary>
        /// These three widths total 159mm, 1mm less than the header.
        /// </summary>
        public const string sWIDTH_FOOTER_COLUMN_1  = "53mm";
        public const string sWIDTH_FOOTER_COLUMN_2  = "53mm";
        public const string sWIDTH_FOOTER_COLUMN_3  = "53mm";

        public const int nSTRING_LENGTH_TABLE_DEVICEINFO      = 40;
        public const int nSTRING_LENGTH_HEADER                = 44;

        public static List<string> liCOLUMN_SIZES_COMMON_INFO     = new List<string>()
        {
            "40mm"
            ,"120mm"
        };

        public static List<string> liCOLUMN_SIZES_DEVICE_INFO     = new List<string>()
        {
            "50mm"
            , "110mm"
        };

        public static List<string> liCOLUMN_SIZES_EXPLANATION_GROUP = new List<string>()
        {
            "50mm"
            ,"110mm"
        };
        public static List<string> liCOLUMN_SIZES_EXPLANATION_DEVICE = new List<string>()
        {
            "50mm"
            ,"110mm"
        };
        public static List<string> liCOLUMN_SIZES_EXPLANATION_STATE = new List<string>()
        {
            "50mm"
            ,"110mm"
        };

        public static List<string> liCOLUMN_SIZES_SINGLEDEVICES   = new List<string>()
        {
            "100mm"
            ,"20mm"
            ,"20mm"
            ,"20mm"
        };
        public static List<string> liCOLUMN_SIZES_REALDEVICES     = new List<string>()
        {
            "100mm"
            ,"20mm"
            ,"20mm"
            ,"20mm"
        };

        /// <summary>
        /// Five widths still total 160mm: the 100mm first column of the device tables is split here
        /// into 15 + 85.
        /// </summary>
        public static List<string> liCOLUMN_SIZES_GROUPS          = new List<string>()
        {
            "15mm"
            ,"85mm"
            ,"20mm"
            ,"20mm"
            ,"20mm"
        };
    }
}
