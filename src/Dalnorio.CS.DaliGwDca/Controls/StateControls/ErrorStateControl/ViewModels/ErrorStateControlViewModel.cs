/*
 * Turns the error state held in a newly created ErrorStateModel into a status image and a status
 * text for binding. The constructor keeps the given element as the scope for resource lookups,
 * creates the model, subscribes to its change notifications and computes the first image and text.
 * Writing ErrorState stores the value in the model and recomputes at once. A model notification
 * named ErrorState leads to the same recomputation, and StateText only notifies when its value
 * really changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary>
    /// ViewModel of the <see cref="ErrorStateControlView"/>. This class contains all required
    /// properties and methods to display the correct state information in case of changed model data.
    /// </summary>
    public class ErrorStateControlViewModel : ViewModelBase
    {
        #region public constants
        public const string sPROPERTY_NAME_ERROR_STATE = "ErrorState";
        #endregion

        #region private data members
        private FrameworkElement m_element;
        private IErrorState m_model;
        private Viewbox m_vbStateImage;
        private string m_sStateText;
        #endregion

        #region public properties
        public EnumErrorState ErrorState
        {
            get
            {
                // Reads straight from the model, which the constructor always creates, so this
                // class keeps no separate copy of the state.
                return m_model.ErrorState;
            }
            set
            {
                if (m_model.ErrorState != value)
                {
                    m_model.ErrorState = value;
                    UpdateStateImageAndText(m_model.ErrorState);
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
        /// <summary>
        /// The element must be able to reach the ImgOK and ImgWarningRed resources, since image
        /// lookups search from it; the view passes itself.
        /// </summary>
        public ErrorStateControlViewModel(FrameworkElement _element)
        {
            m_element = _element;
            InitModel();
            // Needed so the bound image and text are set before the first state change.
            UpdateStateImageAndText(m_model.ErrorState);
        }
        #endregion

        #region private helper methods
        /// <summary>
        /// FrameworkElement.FindResource throws when the key is not found in the element's resource
        /// scope.
        /// </summary>
        private static object FindResource(FrameworkElement _element, object _sResourceKey)
        {
            return _element.FindResource(_sResourceKey);
        }
        private Viewbox GetViewboxFromImageResources(string _sImageResourceKey)
        {
            // Any resource that is not a Viewbox gives null here.
            return FindResource(m_element, _sImageResourceKey) as Viewbox;
        }

        private void InitModel()
        {
            m_model = new ErrorStateModel();
            m_model.PropertyChanged += new PropertyChangedEventHandler(OnModel_PropertyChanged);
        }

        private void OnModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshPropertyDependencies(e.PropertyName);
        }

        private void RefreshPropertyDependencies(string _sPropertyName)
        {
            // Only the ErrorState notification matters; other property names from the model are
            // ignored.
            if (_sPropertyName == sPROPERTY_NAME_ERROR_STATE)
            {
                RefreshErrorStateDependendProperties();
            }
        }

        private void RefreshErrorStateDependendProperties()
        {
            EnumErrorState eErrorState = m_model.ErrorState;
            UpdateStateImageAndText(eErrorState);

        }

        private Viewbox SetImageErrorStateToNoError()
        {
            return GetViewboxFromImageResources("ImgOK");
        }

        private Viewbox SetImageErrorStateToError()
        {
            return GetViewboxFromImageResources("ImgWarningRed");
        }

        /// <summary>
        /// Builds the text from the flags. ErrorGlobal alone gives the global hint plus a trailing
        /// space. ErrorGlobal with ErrorDaliSystem2 drops the global hint and gives the DALI system
        /// hint, a space and 2. Both system flags give the DALI system hint, a space and "1 &amp;
        /// 2". A state other than NoError with none of these three flags gets the error image and
        /// an empty text.
        /// </summary>
        private void UpdateStateImageAndText(EnumErrorState _eErrorState, Exception _ex = null)
        {
            if (_eErrorState == EnumErrorState.NoError)
            {
                StateImage = SetImageErrorStateToNoError();
                StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintErrorStateNoError;
            }
            else
            {
                StateImage = SetImageErrorStateToError();
                string sErrorText = string.Empty;
                // The global hint is used only when no specific DALI system is flagged, so it
                // never appears together with the system hint.
                if ((_eErrorState.HasFlag(EnumErrorState.ErrorGlobal)) &&
                    (!(_eErrorState.HasFlag(EnumErrorState.ErrorDaliSystem1))) &&
                    (!(_eErrorState.HasFlag(EnumErrorState.ErrorDaliSystem2)))
                    )
                {
                    sErrorText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintErrorStateErrorGlobal;
                    sErrorText += " ";
                }
                if ((_eErrorState.HasFlag(EnumErrorState.ErrorDaliSystem1)) ||
                    (_eErrorState.HasFlag(EnumErrorState.ErrorDaliSystem2)))
                {
                    sErrorText += Dratalix.CS.DaliGwDca.Properties.Resources.sHintErrorStateErrorDaliSystem;
                    sErrorText += " ";
                }
                if (_eErrorState.HasFlag(EnumErrorState.ErrorDaliSystem1))
                {
                    int nErrorSystem1 = 1;
                    sErrorText += nErrorSystem1.ToString();
                }
                if (_eErrorState.HasFlag(EnumErrorState.ErrorDaliSystem2))
                {
                    int nErrorSystem2 = 2;
                    // Joins the two system numbers when both are flagged.
                    if (_eErrorState.HasFlag(EnumErrorState.ErrorDaliSystem1))
                    {
                        sErrorText += " & ";
                    }
                    sErrorText += nErrorSystem2.ToString();
                }

                StateText = sErrorText;
            }
        }

        /// <summary>
        /// Passes this view model as the sender to the base class notification.
        /// </summary>
        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
        #endregion

    }
}
