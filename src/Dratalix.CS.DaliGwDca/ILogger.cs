/*
 * Logging contract with enabled flags for five levels and a read-only PluginName. Seven levels
 * each get a plain method and a _Message variant, all taking a format string and a params object
 * array, and Flush is declared separately.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface ILogger
    {
        #region Properties

        /// <summary>
        /// Flags exist for Warn, Info, Debug, Error and Fatal; Intern and Report have method pairs
        /// but no enabled flag.
        /// </summary>
        bool IsWarnEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsDebugEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }
        string PluginName { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Every logging method shares this shape: a format string followed by any number of
        /// arguments.
        /// </summary>
        void Intern(string _sFormat, params object[] _obj);
        void Intern_Message(string _sFormat, params object[] _obj);
        void Debug(string _sFormat, params object[] _obj);
        void Debug_Message(string _sFormat, params object[] _obj);
        void Info(string _sFormat, params object[] _obj);
        void Info_Message(string _sFormat, params object[] _obj);
        void Warning(string _sFormat, params object[] _obj);
        void Warning_Message(string _sFormat, params object[] _obj);
        void Error(string _sFormat, params object[] _obj);
        void Error_Message(string _sFormat, params object[] _obj);
        void Fatal(string _sFormat, params object[] _obj);
        void Fatal_Message(string _sFormat, params object[] _obj);
        void Report(string _sFormat, params object[] _obj);
        void Report_Message(string _sFormat, params object[] _obj);
        void Flush();
        #endregion
    }
}
