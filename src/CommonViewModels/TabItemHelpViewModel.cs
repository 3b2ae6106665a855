/*
 * Works out the path of the local HTML help page for the presentation culture reported by
 * IEtsInfo, and exposes it as a string and as a Uri. The constructor checks its arguments and
 * stores the logger before calling GetHelpLocation. That order matters because GetHelpLocation
 * logs through m_log and would fail on a null logger. The help path is computed once, at
 * construction. UriHelp builds a fresh Uri from it on every read.
 */
using Dratalix.Knx.Ets.Sdk;
using Mvvm.Framework;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    public class TabItemHelpViewModel : ViewModelBase, ITabItemHelpViewModel
    {
        #region Member variables.
        protected ILogger m_log = null;
        private string m_sHelpLocation = string.Empty;
        private Uri m_uriHelp = null;
        #endregion

        #region Properties.
        public string HelpLocation
        {
            get
            {
                return this.m_sHelpLocation;
            }
        }
        public Uri UriHelp
        {
            get
            {
                // A new Uri object is created on each read, so two reads give equal but separate
                // instances.
                return this.GetUriHelp(this.m_sHelpLocation);
            }
        }
        #endregion

        #region Constructors / destructor.
        public TabItemHelpViewModel(ILogger _log, IEtsInfo _etsInfo)
        {
            //
            // Check parameters ...
            //
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }
            if (_etsInfo == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_etsInfo)));
            }

            this.m_log = _log;
            // GetType() returns the runtime type, so a subclass logs its own name. The StackFrame
            // supplies the name of the method doing the logging.
            this.m_log.Debug("Function '{0}.{1}(...)' Start", base.GetType().Name, new StackFrame().GetMethod().Name);

            this.m_sHelpLocation = this.GetHelpLocation(_etsInfo);
            this.m_uriHelp = this.GetUriHelp(this.m_sHelpLocation);

            this.m_log.Debug("Function '{0}.{1}(...)' End", base.GetType().Name, new StackFrame().GetMethod().Name);
        }
        #endregion

        #region Methods.
        public string GetHelpLocation(IEtsInfo _etsInfo)
        {
            //
            // Check parameters ...
            //
            if (_etsInfo == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_etsInfo)));
            }

            this.m_log.Debug("Function '{0}.{1}(...)' Start", base.GetType().Name, new StackFrame().GetMethod().Name);

            // The help folders are looked up next to the assembly that defines the runtime type,
            // not in the working directory.
            string sFileLocation = Path.GetDirectoryName(this.GetType().Assembly.Location);
            string sHelpPath = "help\\en-US\\";
            string sPath = sHelpPath;
            // Only German and French have their own folders, and any other language, English
            // included, keeps the en-US path. Example: a culture of de-CH gives 'de', so
            // 'help\\de-DE\\' is tried.
            switch (_etsInfo.PresentationCulture.TwoLetterISOLanguageName)
            {
                case "de":
                    sPath = "help\\de-DE\\";
                    break;
                case "fr":
                    sPath = "help\\fr-FR\\";
                    break;
                case "en":
                default:
                    break;
            }
            // Falls back to en-US when the localized folder is missing. The en-US folder itself is
            // not checked, so the returned path may point to a file that does not exist.
            if (!Directory.Exists(Path.Combine(sFileLocation, sPath)))
            {
                sPath = sHelpPath;
            }

            sPath += "index.html";
            string sHelpLocation = Path.Combine(sFileLocation, sPath);

            this.m_log.Debug("Function '{0}.{1}(...)' End", base.GetType().Name, new StackFrame().GetMethod().Name);

            return sHelpLocation;
        }
        public Uri GetUriHelp(string _sHelpLocation)
        {
            // Throws UriFormatException if the string is not a valid absolute path or URI. For an
            // absolute file path it yields a file URI.
            return new Uri(_sHelpLocation);
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            base.NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
        #endregion
    }
}
