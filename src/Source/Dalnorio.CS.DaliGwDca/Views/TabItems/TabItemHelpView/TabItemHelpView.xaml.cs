/*
 * Code-behind for a help tab whose DataContext stays null until Init creates a
 * TabItemHelpViewModel from a logger and ETS info. Init then checks the major ETS version: below
 * version 6 it shows an embedded frame navigated to the view model's UriHelp, and otherwise it
 * shows a button. Clicking the button opens the view model's HelpLocation with Windows Forms help.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using Dratalix.CS.DaliGwDca.ViewModels;


namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for TabItemHelpView.xaml
    /// </summary>
    public partial class TabItemHelpView : UserControl
    {

#region variables

        /// <summary>
        /// Message thrown when the DataContext is not an ITabItemHelpViewModel, including before
        /// Init has run.
        /// </summary>
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";

#endregion

        public TabItemHelpView()
        {
            InitializeComponent();

            DataContext = null;
            // The handler is attached at construction, so a click before Init reaches GetViewModel
            // and throws.
            btnShowHelp.Click += OnBtnShowHelp_Click;
        }


        private object GetDataContext()
        {
            return (DataContext);
        }

        private ITabItemHelpViewModel GetViewModel()
        {
            // The as cast returns null both for a null DataContext and for an object of any other
            // type.
            ITabItemHelpViewModel vm = GetDataContext() as ITabItemHelpViewModel;
            if (vm == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }
            return (vm);
        }

        public void Init(ILogger _log
                        , IEtsInfo _etsInfo)
        {
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }

            if (_etsInfo == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));
            }


            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // init
            ITabItemHelpViewModel vm = new TabItemHelpViewModel(_log
                                                               , _etsInfo);
            // DataContext is set before the version branch, so the button handler can later find
            // the view model.
            DataContext = vm;

            // Versions below 6 get the embedded frame; version 6 and above get the button.
            if (CSVersion.GetMajorEtsVersion() < CSEtsInfo.nMAJOR_ETS_VERSION_6)
            {
                ShowHelpFrame();

                frHelp.Navigate(vm.UriHelp);
            }
            else
            {
                ShowHelpButton();
            }



            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }



        private void ShowHelpFrame()
        {
            // Star heights divide the free space: 0* collapses the button row and 1* gives the
            // frame row all of it.
            rowHelpButton.Height = new GridLength(0, GridUnitType.Star);     //ETS4 / ETS5
            rowHelpFrame.Height = new GridLength(1, GridUnitType.Star);
        }

        private void ShowHelpButton()
        {
            rowHelpFrame.Height = new GridLength(0, GridUnitType.Star);
            rowHelpButton.Height = new GridLength(1, GridUnitType.Star);
        }



        private void OnBtnShowHelp_Click(object sender, RoutedEventArgs e)
        {
            string sHelpLocation = GetViewModel().HelpLocation;

            // Only an empty string is skipped; a null location is not equal to String.Empty and is
            // passed on to ShowHelp.
            if (sHelpLocation != String.Empty)
            {
                System.Windows.Forms.Help.ShowHelp(null, sHelpLocation);
            }

        }
    }
}
