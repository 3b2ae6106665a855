/*
 * Collects facts about the running ETS instance and the open project for the add-in, and builds
 * the path and name of the ETS log. The constructor must run first. It reads the ETS version and
 * the project's presentation and product cultures once and keeps them in read-only fields that the
 * properties return. The resources property is the exception and is read from the initialization
 * context on each call. The two static helpers need no instance and ask CSVersion for the major
 * version each time they run.
 */
namespace Dratalix.CS.DaliGwDca
{
    using Dratalix.Knx.Ets.Common.Resources;
    using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;
    using System;
    using System.Diagnostics;
    using System.Globalization;
    
    public sealed class CSEtsInfo : IEtsInfo
    {
        public const int nMAJOR_ETS_VERSION_5 = 5;
        public const int nMAJOR_ETS_VERSION_6 = 6;


        private const String sFORMAT_RELATIVE_FOLDER_ETS_LOG = @"\KNX\ETS{0}\Log";
        private const String sFORMAT_LOG_FILE_NAME_PREFIX = @"ETS{0}";

        /// <summary>
        /// The logger must be present before the constructor's first log call, so it is assigned
        /// before anything else.
        /// </summary>
        private readonly ILogger m_log;

        private readonly IInitializationContext m_initializationContext;

        /// <summary>
        /// Holds null when the ETS version could not be detected; the major version field then
        /// keeps its default of 0.
        /// </summary>
        private readonly Version m_etsVersion;
        private readonly int m_nEtsVersionMajor;
        private readonly CultureInfo m_ciPresentationCulture;
        private readonly int m_nEtsPresentationLCID;
        private readonly CultureInfo m_ciProductCulture;
        private readonly int m_nEtsProductLCID;
        private readonly String m_sAppId;

        ////////////////////////////////////////////////////////////////////////////////
        public Version EtsVersion { get { return m_etsVersion; } }
        public int EtsVersionMajor { get { return m_nEtsVersionMajor; } }
        public String AppId { get { return m_sAppId; } }

        public CultureInfo PresentationCulture { get { return m_ciPresentationCulture; } }
        public int EtsPresentationLCID { get { return m_nEtsPresentationLCID; } }

        public CultureInfo ProductCulture { get { return m_ciProductCulture; } }
        public int EtsProductLCID { get { return m_nEtsProductLCID; } }

        /// <summary>
        /// This value is not cached here, so each read goes back to the initialization context.
        /// </summary>
        public IEtsResources EtsResources { get { return m_initializationContext.Resources; } }

        ////////////////////////////////////////////////////////////////////////////////
        public CSEtsInfo(ILogger _log, IInitializationContext _initializationContext, String _sAppId)
        {
            m_log = _log;
            // Inside a constructor, the method name that StackFrame reports is ".ctor", so the
            // text reads like "Function 'CSEtsInfo..ctor(...)'".
            var vFunc = $"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)'";
            m_log.Debug($"{vFunc} Start");

            m_initializationContext = _initializationContext;
            m_sAppId = _sAppId;

            m_etsVersion = CSVersion.GetEtsVersion();
            if (m_etsVersion != null)
            {
                m_nEtsVersionMajor = m_etsVersion.Major;
                m_log.Info(String.Format(DaliGwConst.sREPORT_ENTRY_ETS_VERSION, m_etsVersion.ToString()));
            }
            else
            {
                m_log.Info(DaliGwConst.sREPORT_ERROR_ETS_VERSION_NOT_DETECTED);
            }

            // Project.Root is dereferenced without a null check, so the project root must already
            // be loaded when this object is built.
            m_ciPresentationCulture = _initializationContext.Project.Root.PresentationLanguage;
            m_nEtsPresentationLCID = m_ciPresentationCulture.LCID;

            m_ciProductCulture = _initializationContext.Project.Root.ProductLanguage;
            m_nEtsProductLCID = m_ciProductCulture.LCID;

            m_log.Debug($"{vFunc} End");
        }

        ////////////////////////////////////////////////////////////////////////////////
        public String GetActualTwoLetterISOLanguageName()
        {
            // This comes from the presentation culture, not the product culture; for example a
            // culture of de-DE gives "de".
            return m_ciPresentationCulture.TwoLetterISOLanguageName;
        }

        public static String GetFileNameWithoutExtensionOfEtsLog()
        {
            var nMajorEtsVersion = CSVersion.GetMajorEtsVersion();
            // The major version is inserted after the prefix, so major version 6 gives "ETS6" with
            // no file extension.
            String sFileNameWithoutExtension = String.Format(sFORMAT_LOG_FILE_NAME_PREFIX, nMajorEtsVersion);
            return sFileNameWithoutExtension;
        }

        public static String GetFolderOfEtsLog()
        {
            String sFolder = string.Empty;

            // If the local application data path is null or empty, the method returns an empty
            // string rather than a partial path.
            var sAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (!string.IsNullOrEmpty(sAppData))
            {
                var nMajorEtsVersion = CSVersion.GetMajorEtsVersion();
                // For major version 5 this yields "<LocalAppData>\KNX\ETS5\Log"; the format string
                // starts with a backslash because the base path from GetFolderPath has no trailing
                // one.
                sFolder = sFolder + sAppData + String.Format(sFORMAT_RELATIVE_FOLDER_ETS_LOG, nMajorEtsVersion);
            }

            return sFolder;
        }
    }
}
