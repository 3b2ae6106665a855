/*
 * Builds the list of active DALI scenes for a combo box and keeps a detail view model for
 * whichever scene is selected. The constructor fills and sorts the list, selects the first entry,
 * and subscribes to the gateway's FunctionCallIsActiveChanged event. Choosing a different item
 * creates a new TestDaliSceneViewModel for that scene. While a gateway function call is active,
 * scene selection is switched off. Dispose removes the event subscription.
 */
using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    public class TestDaliScenesViewModel : TestViewModelBase, ITestDaliScenesViewModel
    {
        /// <summary>
        /// Set once Dispose(true) has run, so that later Dispose calls do nothing.
        /// </summary>
        private bool m_fDisposed;
        private TestDaliSceneViewModel m_testDaliSceneViewModel;
        /// <summary>
        /// Bound to whether the scene combo box can be used; it starts true and is then driven only
        /// by the gateway event handler.
        /// </summary>
        private bool m_fSelectionOfDaliScenesIsEnabled;
        private ObservableCollection<IComboBoxImageItemObject> m_colItemsDaliScenes;
        private IComboBoxImageItemObject m_selectedDaliSceneItem;

        public bool SelectionOfDaliScenesIsEnabled
        {
            get { return m_fSelectionOfDaliScenesIsEnabled; }
            set
            {   
                // The value is compared first, so PropertyChanged fires only on a real change.
                if (m_fSelectionOfDaliScenesIsEnabled != value)
                {
                    m_fSelectionOfDaliScenesIsEnabled = value;
                    this.RaisePropertyChanged(nameof(SelectionOfDaliScenesIsEnabled));
                };        
            }
        }

        public ObservableCollection<IComboBoxImageItemObject> ItemsDaliScenes
        {
            get { return m_colItemsDaliScenes; }
            set
            {
                m_colItemsDaliScenes = value;
            }
        }

        public IComboBoxImageItemObject SelectedDaliSceneItem
        {
            get { return m_selectedDaliSceneItem; }
            set
            {
                if (m_selectedDaliSceneItem != value)
                {
                    m_selectedDaliSceneItem = value;
                    // A null selection keeps the current TestDaliSceneViewModel. If Content is not
                    // an IDaliScene, the cast yields null and that null is passed on.
                    if (value != null)
                    {
                        var daliScene = value.Content as IDaliScene;
                        UpdateTestDaliSceneViewModel(daliScene);
                    }
                    this.RaisePropertyChanged(nameof(SelectedDaliSceneItem));
                };                
            }
        }

        public TestDaliSceneViewModel TestDaliSceneViewModel
        {
            get { return m_testDaliSceneViewModel; }
            set
            {
                if (m_testDaliSceneViewModel != value)
                {
                    m_testDaliSceneViewModel = value;
                    this.RaisePropertyChanged(nameof(TestDaliSceneViewModel));
                };
            }
        }

        public TestDaliScenesViewModel(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSceneManager _daliSceneManager)
            :base(_log, _gatewayFunctions, _eDaliSystem)            
        {
            // These checks run only after the base constructor has already received _log and
            // _gatewayFunctions.
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            };
            if (_gatewayFunctions == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_gatewayFunctions)));
            };
            if (_daliSceneManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSceneManager)));
            };

            // For a constructor, StackFrame().GetMethod().Name is ".ctor". GetType().Name is the
            // runtime type, so a derived class logs its own name.
            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            m_fDisposed = false;

            m_testDaliSceneViewModel = null;
            m_fSelectionOfDaliScenesIsEnabled = true;
            // The field itself is passed as the out argument, so the list exists before the
            // selection below reads it.
            InitCollectionOfDaliScenesItems(_daliSceneManager, out m_colItemsDaliScenes);

            const int FIRST_ITEM = 0;
            // Setting the property rather than the field runs the setter, which builds the detail
            // view model and raises PropertyChanged. For an empty list the selection stays null
            // and no detail view model is built.
            this.SelectedDaliSceneItem = ((m_colItemsDaliScenes.Count() > FIRST_ITEM) ? m_colItemsDaliScenes.ElementAt(FIRST_ITEM) : null);
            if (this.SelectedDaliSceneItem != null)
            {
                var daliScene = this.SelectedDaliSceneItem.Content as IDaliScene;
                UpdateTestDaliSceneViewModel(daliScene); 
            };
            
            // Subscribing comes last, after the list and the selection are set up.
            RegisterEventHandler();

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #region IDisposable

        public void Dispose()
        {
            if (m_fDisposed)
            {
                return;
            };

            Dispose(true);
        }

        /// <summary>
        /// _fDisposing false skips unsubscribing but still marks the object as disposed.
        /// </summary>
        protected void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
            {
                return;
            };

            if (_fDisposing)
            {
                UnregisterEventHandler();
            };

            m_fDisposed = true;
        }

        #endregion IDisposable

        private void InitCollectionOfDaliScenesItems(IDaliSceneManager _daliSceneManager, out ObservableCollection<IComboBoxImageItemObject> _colItemsDaliScenes)
        {
            _colItemsDaliScenes = new ObservableCollection<IComboBoxImageItemObject>();

            var imageSelectedElement = HelperViews.GetImageForSelectedElement();
            var imageDaliScene = HelperViews.GetImageForDaliScene();

            var colEnumerableOfDaliScenes = _daliSceneManager.GetEnumerableOfDaliScenes();
            foreach (var daliScene in colEnumerableOfDaliScenes)
            {
                // Inactive scenes are never offered for selection.
                if (daliScene.IsActive)
                {
                    // The scene's Number becomes the item's number. All scenes share the same two
                    // images, and the scene itself is kept as Content for the selection setter to
                    // read back.
                    IComboBoxImageItemObject itemNewDaliScene = new ComboBoxImageItemObject(daliScene.Number,
                        imageSelectedElement, imageDaliScene, daliScene.Name, daliScene);
                    _colItemsDaliScenes.Add(itemNewDaliScene);
                };
            };

            // The list is ordered by each item's Text, so items with Text "B" and "A" end up as
            // "A", "B", and "A" becomes the first item selected.
            _colItemsDaliScenes.Sort(item => item.Text);
        }

        private void RegisterEventHandler()
        {
            // Under standard event semantics, removing first stops a repeated call from
            // subscribing the handler twice.
            UnregisterEventHandler();
            m_gatewayFunctions.FunctionCallIsActiveChanged += new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged);
        }

        private void UnregisterEventHandler()
        {
            m_gatewayFunctions.FunctionCallIsActiveChanged -= new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged);
        }

        private void OnGatewayFunctions_FunctionCallIsActiveChanged(Object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            // While a call is active, IsActive true disables selection; when the call finishes,
            // false enables it again.
            SelectionOfDaliScenesIsEnabled = (!e.IsActive);
        }

        private void UpdateTestDaliSceneViewModel(IDaliScene _daliScene)
        {
            // Each call creates a new instance from the base class's logger, gateway functions and
            // DALI system, and replaces the current one.
            this.TestDaliSceneViewModel = new TestDaliSceneViewModel(this.Logger, this.GatewayFunctions, DaliSystem, _daliScene);
        }
    }
}
