/*
 * Drives the commissioning state display. It holds an ICommissioningState model and maps its
 * two-valued state to an image resource and a resource text, which it exposes as StateImage and
 * StateText for binding. A state change reaches UpdateStateImageAndText in one of two ways:
 * through the CommissioningState setter, or through the model's PropertyChanged handler, which
 * filters on the name CommissioningState. Images are looked up by key from the FrameworkElement
 * passed to the constructor, so that element must be able to resolve them. The constructor must
 * store the element and create the model before the first update, because that update reads both.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary>
    /// ViewModel of the <see cref="CommissioningStateControlView"/>. This class contains all required
    /// properties and methods to display the correct state information in case of changed model data.
    /// </summary>
    public class CommissioningStateControlViewModel : ViewModelBase
    {
        #region public constants
        public const string sPROPERTY_NAME_COMMISSIONING_STATE = "CommissioningState";
        #endregion

        #region private data members
        private FrameworkElement m_element;
        private ICommissioningState m_model;
        private Viewbox m_vbStateImage;
        private string m_sStateText;
        #endregion

        #region public properties
        /// <summary>
        /// Writes go to the model and then refresh the image and text directly. No PropertyChanged
        /// is raised for CommissioningState itself, so bindings see changes only through StateImage
        /// and StateText. If the model also raises its own change event, the handler runs the same
        /// update again, which changes nothing because both setters skip equal values.
        /// </summary>
        public EnumCommissioningState CommissioningState
        {
            get
            {
                return m_model.CommissioningState;
            }
            set
            {
                if (m_model.CommissioningState != value)
                {
                    m_model.CommissioningState = value;
                    UpdateStateImageAndText(m_model.CommissioningState);
                }
            }
        }

        public Viewbox StateImage
        {
            get
            {
                return m_vbStateImage;
            }
            set
            {
                if (m_vbStateImage != value)
                {
                    m_vbStateImage = value;
                    RaisePropertyChanged("StateImage");
                }
            }
        }

        public string StateText
        {
            get
            {
                return m_sStateText;
            }
            set
            {
                if (m_sStateText != value)
                {
                    m_sStateText = value;
                    RaisePropertyChanged("StateText");
                }
            }
        }
        #endregion


        #region constructors
        public CommissioningStateControlViewModel(FrameworkElement _element)
        {
            m_element = _element;
            InitModel();
            UpdateStateImageAndText(m_model.CommissioningState);
        }
        #endregion

        #region private helper methods
        /// <summary>
        /// FrameworkElement.FindResource searches the element, its ancestors and the application
        /// resources. It throws when the key is missing rather than returning null.
        /// </summary>
        private static object FindResource(FrameworkElement _element, object _sResourceKey)
        {
            return _element.FindResource(_sResourceKey);
        }
        private Viewbox GetViewboxFromImageResources(string _sImageResourceKey)
        {
            object imageResource = FindResource(m_element, _sImageResourceKey);
            // A resource found under the key that is not a Viewbox becomes null here instead of
            // failing.
            Viewbox image = imageResource as Viewbox;
            return image;
        }

        private void InitModel()
        {
            m_model = new CommissioningStateModel();
            m_model.PropertyChanged += new PropertyChangedEventHandler(OnModel_PropertyChanged);
        }

        private void OnModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshPropertyDependencies(e.PropertyName);
        }

        /// <summary>
        /// Only the CommissioningState name triggers a refresh; other property names raised by the
        /// model are ignored.
        /// </summary>
        private void RefreshPropertyDependencies(string _sPropertyName)
        {
            if (_sPropertyName == sPROPERTY_NAME_COMMISSIONING_STATE)
            {
                RefreshCommissioningStateDependendProperties();
            }
        }

        private void RefreshCommissioningStateDependendProperties()
        {
            EnumCommissioningState eCommissioningState = m_model.CommissioningState;
            UpdateStateImageAndText(eCommissioningState);

        }

        private Viewbox SetImageCommissioningStateToNotCommissioned()
        {
            Viewbox img = GetViewboxFromImageResources("ImgAssigned");
            return img;
        }

        private Viewbox SetImageCommissioningStateToCommissioned()
        {
            Viewbox img = GetViewboxFromImageResources("ImgCommissioningStateCommissioned");
            return img;
        }

        /// <summary>
        /// Each known state sets an image and a hint text. Any other value, such as a number cast
        /// to the enum, throws InvalidEnumArgumentException, also when the call comes from the
        /// constructor.
        /// </summary>
        private void UpdateStateImageAndText(EnumCommissioningState _eCommissioningState, Exception _ex = null)
        {
            switch (_eCommissioningState)
            {
                case EnumCommissioningState.NotCommissioned:
                    {
                        StateImage = SetImageCommissioningStateToNotCommissioned();
                        StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintCommissioningStateNotCommissioned;
                    }
                    break;

                case EnumCommissioningState.Commissioned:
                    {
                        StateImage = SetImageCommissioningStateToCommissioned();
                        StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintCommissioningStateCommissioned;
                    }
                    break;
                default:
                    throw new InvalidEnumArgumentException("_eCommissioningState", (int)_eCommissioningState, typeof(EnumCommissioningState));

            }  // switch _eCommissioningState
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
        #endregion

    }
}
