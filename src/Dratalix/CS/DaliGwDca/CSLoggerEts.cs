using System;
using System.Diagnostics;
using System.Reflection;
using Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca {
    /// <summary>
    /// CSLoggerEts
    /// Implementiert Logging mit den von der ETS bereitgestellten Methoden.
    /// </summary>
    public sealed class CSLoggerEts : ILogger {
        private const string sSPACE = " ";

        private const string sLOG_PREFIX_PLUG_IN_NAME = "";
        public const string sLOG_PREFIX_REPORT = "ReportEntry: ";

        private const string sFORMAT_TIMESTAMP = "HH:mm:ss.fff";

        // Logging
        private const string sLOG_LEVEL_INTERN = "int";
        private const string sLOG_LEVEL_DEBUG = "dbg";
        private const string sLOG_LEVEL_INFO = "inf";
        private const string sLOG_LEVEL_WARN = "wrn";
        private const string sLOG_LEVEL_ERROR = "err";
        private const string sLOG_LEVEL_FATAL = "ftl";

        private Logger m_log;
        private string m_sPluginName;

        /// <summary>
        /// Warnungen aktiviert?
        /// </summary>
        public bool IsWarnEnabled {
            get {
                return m_log.IsWarnEnabled;
            }
        }

        /// <summary>
        /// Informationen aktiviert?
        /// </summary>
        public bool IsInfoEnabled {
            get {
                return m_log.IsInfoEnabled;
            }
        }

        /// <summary>
        /// Debuginformationen aktiviert?
        /// </summary>
        public bool IsDebugEnabled {
            get {
                return m_log.IsDebugEnabled;
            }
        }

        /// <summary>
        /// Fehler aktiviert?
        /// </summary>
        public bool IsErrorEnabled {
            get {
                return m_log.IsErrorEnabled;
            }
        }

        /// <summary>
        /// Schwerwiegende Fehler aktiviert?
        /// </summary>
        public bool IsFatalEnabled {
            get {
                return m_log.IsFatalEnabled;
            }
        }

        /// <summary>
        /// Name des Plugin
        /// </summary>
        public string PluginName {
            get {
                return m_sPluginName;
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="_sPluginName">Name des Plugins, für das der Logger zuständig ist</param>
        public CSLoggerEts(string _sPluginName) {
            m_sPluginName = _sPluginName;
            m_log = new Logger(m_sPluginName ?? sLOG_PREFIX_PLUG_IN_NAME);
            Debug("Log created");
        }

        /// <summary>
        /// Intern
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Intern(string _sFormat, params object[] _obj) {
            WriteToConsole(sLOG_LEVEL_INTERN, _sFormat, _obj);
        }

        /// <summary>
        /// Intern_Message
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Intern_Message(string _sFormat, params object[] _obj) {
            Intern(_sFormat, _obj);
            ShowMessageDialog(_sFormat, _obj);
        }

        /// <summary>
        /// Debug
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Debug(string _sFormat, params object[] _obj) {
            WriteToConsole(sLOG_LEVEL_DEBUG, _sFormat, _obj);
            m_log.DebugFormat(_sFormat, _obj);
        }

        /// <summary>
        /// Debug_Message
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Debug_Message(string _sFormat, params object[] _obj) {
            Debug(_sFormat, _obj);
            ShowMessageDialog(_sFormat, _obj);
        }

        /// <summary>
        /// Information
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Info(string _sFormat, params object[] _obj) {
            WriteToConsole(sLOG_LEVEL_INFO, _sFormat, _obj);
            m_log.InfoFormat(_sFormat, _obj);
        }

        /// <summary>
        /// Info_Message
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Info_Message(string _sFormat, params object[] _obj) {
            Info(_sFormat, _obj);
            ShowMessageDialog(_sFormat, _obj);
        }

        /// <summary>
        /// Warnung
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Warning(string _sFormat, params object[] _obj) {
            WriteToConsole(sLOG_LEVEL_WARN, _sFormat, _obj);
            m_log.WarnFormat(_sFormat, _obj);
        }

        /// <summary>
        /// Warning_Message
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Warning_Message(string _sFormat, params object[] _obj) {
            Warning(_sFormat, _obj);
            ShowMessageDialog(_sFormat, _obj);
        }

        /// <summary>
        /// Fehler
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Error(string _sFormat, params object[] _obj) {
            WriteToConsole(sLOG_LEVEL_ERROR, _sFormat, _obj);
            m_log.ErrorFormat(_sFormat, _obj);
        }

        /// <summary>
        /// Error_Message
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Error_Message(string _sFormat, params object[] _obj) {
            Error(_sFormat, _obj);
            ShowMessageDialog(_sFormat, _obj);
        }

        /// <summary>
        /// Schwerer Fehler
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Fatal(string _sFormat, params object[] _obj) {
            WriteToConsole(sLOG_LEVEL_FATAL, _sFormat, _obj);
            m_log.FatalFormat(_sFormat, _obj);
        }

        /// <summary>
        /// Fatal_Message
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Fatal_Message(string _sFormat, params object[] _obj) {
            Fatal(_sFormat, _obj);
            ShowMessageDialog(_sFormat, _obj);
        }

        /// <summary>
        /// Report
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Report(string _sFormat, params object[] _obj) {
            string sText = sLOG_PREFIX_REPORT + _sFormat;
            Info(sText, _obj);
        }

        /// <summary>
        /// Report_Message
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        public void Report_Message(string _sFormat, params object[] _obj) {
            string sText = sLOG_PREFIX_REPORT + _sFormat;
            Info_Message(sText, _obj);
        }

        /// <summary>
        /// Flush
        /// </summary>
        public void Flush() {
            // nothing to do here
        }

        /// <summary>
        /// ShowMessageDialog
        /// Zeigt den Text in einem Message-Dialog an.
        /// </summary>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        private void ShowMessageDialog(string _sFormat, params object[] _obj) {
            string sMessageText = string.Empty;
            try {
                sMessageText = string.Format(_sFormat, _obj);
            }
            catch {
                sMessageText = _sFormat;
            }
            System.Windows.MessageBox.Show(sMessageText, FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
        }

        /// <summary>
        /// WriteToConsole
        /// </summary>
        /// <param name="_sLogLevelString">Level des Textes</param>
        /// <param name="_sFormat">Ausgabetext im Format für die String.Format-Methode</param>
        /// <param name="_obj">Objekte, die der Ausgabetext enthalten soll. Wenn kein Objekt notwendig ist, kann auch eine leere Liste oder null angegeben werden.</param>
        private void WriteToConsole(string _sLogLevelString, string _sFormat, params object[] _obj) {
        }
    }
}
