/*
 * Presents a gateway's DALI function state as an image and a text for the view, and lets the user
 * open a popup only when that state is not OK. The view model creates and owns its own
 * GatewayFunctionStateModel and listens to its PropertyChanged events, so a FunctionState change
 * made on the model also recomputes the image and text. Callers usually push new values through
 * Update, which writes the DALI system and the state. The image is looked up by key in the
 * resources reachable from the given element, and the text joins a system prefix with a state
 * hint.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Dratalix.CS.DaliGwDca.Properties;
using Dratalix.CS.DaliGwDca.Controls.StateControls;

using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class GatewayFunctionStateControlViewModel : ViewModelBase, IGatewayFunctionStateControlViewModel
    {
        public const string sPROPERTY_NAME_GATEWAY_FUNCTION_STATE = "GatewayFunctionState";

        /// <summary>
        /// Used only as the starting point for resource lookups. It must be set before the first
        /// UpdateStateImageAndText call, because that call searches its resources.
        /// </summary>
        private FrameworkElement m_element;
        private IGatewayFunctionState m_model;

        private Viewbox m_vbStateImage;
        private string m_sStateText;

        private bool m_fPopupIsOpen;

        private IGatewayFunctionStateComfyToolTipViewModel m_comfyToolTipViewModel;

        /// <summary>
        /// Read-only here. The DALI system can only be changed through Update.
        /// </summary>
        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_model.DaliSystem;
            }
        }

        public EnumDaliSystemFunctionState FunctionState
        {
            get
            {
                return m_model.FunctionState;
            }
            set
            {
                // Nothing happens when the value is unchanged, so setting the same state neither
                // recomputes the image nor raises events.
                if (m_model.FunctionState != value)
                {
                    m_model.FunctionState = value;
                    
                    UpdateStateImageAndText(m_model.FunctionState);

                    // CanOpenPopup is computed from FunctionState, so the binding and the command
                    // have to be told to read it again.
                    RaisePropertyChanged("CanOpenPopup");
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

        public bool PopupIsOpen
        {
            get
            {
                return m_fPopupIsOpen;
            }
            set
            {
                if(m_fPopupIsOpen != value)
                {
                    m_fPopupIsOpen = value;

                    RaisePropertyChanged("PopupIsOpen");
                }
            }
        }

        public bool CanOpenPopup
        {
            get
            {
                // Any state other than OK, including StandbyPowerOff, allows the popup.
                return (FunctionState != EnumDaliSystemFunctionState.OK);
            }
        }

        public ICommand CommandOpenPopup { get; private set; }

        public GatewayFunctionStateControlViewModel(IGatewayFunctionStateComfyToolTipViewModel _vmComfyToolTip, FrameworkElement _element)
        {
            m_element = _element;

            m_fPopupIsOpen = false;
            m_comfyToolTipViewModel = _vmComfyToolTip;

            // InitModel must run before the final call, because UpdateStateImageAndText reads
            // m_model through DaliSystem.
            InitModel();

            InitCommands();

            UpdateStateImageAndText(m_model.FunctionState);
        }

        private static object FindResource(FrameworkElement _element, object _sResourceKey)
        {
            return _element.FindResource(_sResourceKey);
        }

        private Viewbox GetViewboxFromImageResources(string _sImageResourceKey)
        {
            // If the resource exists but is not a Viewbox, the result is null and StateImage
            // becomes null.
            return FindResource(m_element, _sImageResourceKey) as Viewbox;
        }

        private string GetPrefixDaliSystem(EnumDaliSystem _eDaliSystem)
        {
            // Any value other than Dali2 falls back to the first system's label. Example: a label
            // "S" gives the prefix "S: ".
            string sPrefixDaliSystem = Resources.sThDaliSystem1;

            if (_eDaliSystem == EnumDaliSystem.Dali2)
            {
                sPrefixDaliSystem = Resources.sThDaliSystem2;
            }

            return sPrefixDaliSystem + ": ";
        }

        private void InitCommands()
        {
            // The predicate lets the command stay disabled while the state is OK.
            CommandOpenPopup = new RelayCommand(exec => OnPopup_DoOpen(), can => CanOpenPopup);
        }

        private void InitModel()
        {
            m_model = new GatewayFunctionStateModel();
            // Through this handler, state changes made directly on the model also refresh the
            // image and text.
            m_model.PropertyChanged += OnModel_PropertyChanged;
        }

        private void OnPopup_DoOpen()
        {
            if(CanOpenPopup)
            {
                // The flag is set to false and then to true, so two change notifications are
                // raised even when it is already true, and a popup that was closed can be opened
                // again.
                PopupIsOpen = false;
                PopupIsOpen = true;
            }
        }

        private void OnModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RefreshPropertyDependencies(e.PropertyName);
        }

        private void RefreshPropertyDependencies(string _sPropertyName)
        {
            // Only FunctionState changes are handled. Other property names from the model are
            // ignored.
            if (_sPropertyName == "FunctionState")
            {
                RefreshGatewayFunctionStateDependendProperties();
            }
        }

        private void RefreshGatewayFunctionStateDependendProperties()
        {
            EnumDaliSystemFunctionState eFunctionState = m_model.FunctionState;

            UpdateStateImageAndText(eFunctionState);
        }

        private Viewbox SetImageGatewayFunctionStateToOK()
        {
            return GetViewboxFromImageResources("ImgOK");
        }

        private Viewbox SetImageGatewayFunctionStateToWarningRed()
        {
            return GetViewboxFromImageResources("ImgWarningRed");
        }

        public void Update(EnumDaliSystem _eDaliSystem, EnumDaliSystemFunctionState _eFunctionState)
        {
            // The model is written directly, so no notification for DaliSystem is raised from
            // here.
            m_model.DaliSystem = _eDaliSystem;
            FunctionState = _eFunctionState;
            // This runs again on purpose: if the state did not change, the setter skips its
            // update, but a new DaliSystem still needs a new prefix in StateText.
            UpdateStateImageAndText(m_model.FunctionState);
        }

        private void UpdateStateImageAndText(EnumDaliSystemFunctionState _eFunctionState)
        {
            Viewbox vbStateImage = null;
            string  sStateText = String.Empty;

            // Five error-like states share one image and hint, while StandbyPowerOff keeps the
            // same image but has its own hint.
            switch (_eFunctionState)
            {
                case EnumDaliSystemFunctionState.OK :
                    vbStateImage = SetImageGatewayFunctionStateToOK();
                    sStateText = Resources.sHintGatewayFunctionStateOK;
                break;

                case EnumDaliSystemFunctionState.Error :
                case EnumDaliSystemFunctionState.InitializationInProgress :
                case EnumDaliSystemFunctionState.AutoEvgReplacementInProgress :
                case EnumDaliSystemFunctionState.ShortcutDaliSystem :
                case EnumDaliSystemFunctionState.ErrorCallingFunction :
                    vbStateImage = SetImageGatewayFunctionStateToWarningRed();
                    sStateText = Resources.sHintGatewayFunctionStateError;
                break;

                case EnumDaliSystemFunctionState.StandbyPowerOff :
                    vbStateImage = SetImageGatewayFunctionStateToWarningRed();
                    sStateText = Resources.sHintGatewayFunctionStateStandbyPowerOff;
                break;

                // An enum value with no case here, such as a newly added member, throws instead of
                // leaving the old image and text in place.
                default:
                    throw new InvalidEnumArgumentException("_eFunctionState", (int) _eFunctionState,
                        typeof (EnumDaliSystemFunctionState));
            }

            // The image is set before the text, and each setter raises its own event only if its
            // value changed.
            StateImage = vbStateImage;

            string sPrefixDaliSystem = GetPrefixDaliSystem(DaliSystem);
            
            StateText = sPrefixDaliSystem + sStateText;
        }
        /// <summary>
        /// Always passes this view model as the sender to the base class notification.
        /// </summary>
        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
