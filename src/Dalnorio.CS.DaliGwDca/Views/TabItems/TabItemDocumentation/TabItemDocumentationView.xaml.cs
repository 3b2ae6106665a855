using System;
using System.Diagnostics;
using System.Windows.Controls;
using Dratalix.CS.DaliGwDca.ViewModels;
using Dratalix.CS.DaliGwDca.Views;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for TabItemDocumentationView.xaml
    /// </summary>
    public partial class TabItemDocumentationView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TabItemDocumentationView"/> class.
        /// </summary>
        public TabItemDocumentationView()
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
        /// <param name="_documentManager">The document manager.</param>
        /// <exception cref="System.ArgumentNullException">
        /// '{nameof(_log)}'
        /// or
        /// '{nameof(_documentManager)}'
        /// </exception>
        public void Init(ILogger _log, IDocumentManager _documentManager)
        {
            if (null == _log)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }

            if (null == _documentManager)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_documentManager)));
            }

            // Member
            _log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            ITabItemDocumentationViewModel vm = new TabItemDocumentationViewModel(_log, _documentManager);

            this.DataContext = vm;

            _log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion Public Methods

        #endregion Method
    }
}
