/*
 * Turns an ETS programming state into an image and a hint text for binding. It owns its own model
 * and listens to the model's change events. For each state it picks a Viewbox resource looked up
 * from the owning element, plus a localized string. Writing EtsProgState stores the value in the
 * model and then refreshes image and text. The model's change event also leads to a refresh, so
 * one change runs the refresh on both paths.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Dratalix.CS.DaliGwDca.Properties;
using Dratalix.CS.DaliGwDca.Controls.StateControls;

using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class EtsProgStateControlViewModel : ViewModelBase
    {
        public const string sPROPERTY_NAME_ETS_PROG_STATE = "EtsProgState";

        /// <summary>
        /// Resource lookups for the state images start from this element.
        /// FrameworkElement.FindResource searches up the tree and into application resources, and
        /// throws when the key is not found.
        /// </summary>
        private FrameworkElement m_element;
        private IEtsProgState m_model;

        private Viewbox m_vbStateImage;
        private string m_sStateText;

        public EnumEtsProgState EtsProgState
        {
            get
            {
                return m_model.EtsProgState;
            }
            set
            {
                if (m_model.EtsProgState != value)
                {
                    m_model.EtsProgState = value;
                    
                    UpdateStateImageAndText(m_model.EtsProgState);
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
                // Reference comparison: the event fires only when a different Viewbox instance is
                // assigned.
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
                // Strings compare by value, so assigning an equal text raises nothing.
                if (m_sStateText != value)
                {
                    m_sStateText = value;

                    RaisePropertyChanged("StateText");
                }
            }
        }

        public EtsProgStateControlViewModel(FrameworkElement _element)
        {
            m_element = _element;

            // The handler is attached after the model's constructor has run, so the model's
            // initial notification is not heard. That is why the state is applied explicitly on
            // the next line.
            InitModel();

            // After construction the model always holds EtsProgOk, so image and text are filled
            // before any binding reads them.
            UpdateStateImageAndText(m_model.EtsProgState);
        }

        private static object FindResource(FrameworkElement _element, object _sResourceKey)
        {
            return _element.FindResource(_sResourceKey);
        }

        private Viewbox GetViewboxFromImageResources(string _sImageResourceKey)
        {
            // Yields null when the resource exists but is not a Viewbox, and StateImage then
            // becomes null.
            return FindResource(m_element, _sImageResourceKey) as Viewbox;
        }
        
        private void InitModel()
        {
            m_model = new EtsProgStateModel();
            m_model.PropertyChanged += OnModel_PropertyChanged;
        }

        private void OnModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RefreshPropertyDependencies(e.PropertyName);
        }

        private void RefreshPropertyDependencies(string _sPropertyName)
        {
            // Only the EtsProgState name triggers a refresh; any other property name is ignored.
            if (_sPropertyName == sPROPERTY_NAME_ETS_PROG_STATE)
            {
                RefreshEtsProgStateDependendProperties();
            }
        }

        private void RefreshEtsProgStateDependendProperties()
        {
            EnumEtsProgState eEtsProgState = m_model.EtsProgState;

            UpdateStateImageAndText(eEtsProgState);
        }

        private Viewbox SetImageEtsProgStateToEtsProgOk()
        {
            return GetViewboxFromImageResources("ImgOK");
        }

        private Viewbox SetImageEtsProgStateToEtsProgRequired()
        {
            return GetViewboxFromImageResources("ImgWarningYellow");
        }

        private void UpdateStateImageAndText(EnumEtsProgState _eEtsProgState, Exception _ex = null)
        {
            switch (_eEtsProgState)
            {
                case EnumEtsProgState.EtsProgOk:
                    StateImage = SetImageEtsProgStateToEtsProgOk();
                    StateText = Resources.sHintEtsProgStateEtsProgOk;
                break;

                case EnumEtsProgState.EtsProgRequired:
                    StateImage = SetImageEtsProgStateToEtsProgRequired();
                    StateText = Resources.sHintEtsProgStateEtsProgRequired;
                break;

                // Any value outside the two handled states throws, for example an integer cast to
                // the enum. A new enum member therefore needs its own case here.
                default:
                    throw new InvalidEnumArgumentException("_eEtsProgState", (int) _eEtsProgState,
                        typeof (EnumEtsProgState));
            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
