using System;
using System.Diagnostics;
using System.Windows.Controls;
using Dratalix.CS.DaliGwDca.ViewModels;
using Dratalix.CS.DaliGwDca.Views;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for TabItemExportImportView.xaml
    /// </summary>
    public partial class TabItemExportImportView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TabItemExportImportView"/> class.
        /// </summary>
        public TabItemExportImportView()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Method

        #region Public Methods

        /// <summary>
        /// Initializes the specified _log.
        /// </summary>
        /// <param name="_log">The _log.</param>
        /// <param name="_exportImportManager">The _export import manager.</param>
        /// <exception cref="System.ArgumentNullException">
        /// '{nameof(_log)}'
        /// or
        /// '{nameof(_exportImportManager)}'
        /// </exception>
        public void Init(ILogger _log, IExportImportManager _exportImportManager)
        {
            if (null == _log)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }

            if (null == _exportImportManager)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_exportImportManager)));
            }

            // Member
            _log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            ITabItemExportImportViewModel vm = new TabItemExportImportViewModel(_log, _exportImportManager);

            this.DataContext = vm;

            _log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion Public Methods

        #endregion Method
    }
}
