/*
 * Drives the connection state display and its information popup. It owns an IConnectionState model
 * and turns each EnumConnectionState into an image resource, a hint text and a rotation flag. It
 * also pushes matching error flags into the shared IComfyToolTipViewModel passed in. State enters
 * through Update, which asks DeviceCommunication to derive the state from a pending flag and an
 * exception, or through the ConnectionState setter; both paths end in UpdateStateImageAndText.
 * CommandOpenPopup is enabled only while CanOpenPopup holds, which excludes the connected and
 * pending states.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary>
    /// ViewModel of the <see cref="ConnectionStateControlView"/>. This class contains all required
    /// properties and methods to open the popup.
    /// </summary>
    public class ConnectionStateControlViewModel : ViewModelBase, IConnectionStateControlViewModel
    {
        #region public constants
        public const string sPROPERTY_NAME_CONNECTION_STATE = "ConnectionState";
        #endregion

        #region private data members
        private FrameworkElement m_element;
        private IConnectionState m_model;
        private Viewbox m_vbStateImage;
        private bool m_fStateImageDoRotate;
        private string m_sStateText;
        private bool m_fPopupIsOpen;
        /// <summary>
        /// Shared with the tooltip view. UpdateStateImageAndText writes its error flags on every
        /// state update, so this field must be non-null before the first update.
        /// </summary>
        private IComfyToolTipViewModel m_comfyToolTipViewModel;
        #endregion

        #region public properties
        /// <summary>
        /// Besides refreshing the display, a change also notifies CanOpenPopup, which has no
        /// backing field and is computed from the current state.
        /// </summary>
        public EnumConnectionState ConnectionState
        {
            get
            {
                return m_model.ConnectionState;
            }
            set
            {
                if (m_model.ConnectionState != value)
                {
                    m_model.ConnectionState = value;
                    UpdateStateImageAndText(m_model.ConnectionState);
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

        public bool StateImageDoRotate
        {
            get
            {
                return m_fStateImageDoRotate;
            }
            set
            {
                if (m_fStateImageDoRotate != value)
                {
                    m_fStateImageDoRotate = value;
                    RaisePropertyChanged("StateImageDoRotate");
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
                if (m_fPopupIsOpen != value)
                {
                    m_fPopupIsOpen = value;
                    RaisePropertyChanged("PopupIsOpen");
                }
            }
        }

        /// <summary>
        /// True for NotConnected and for every error state handled below; false for Connected and
        /// ConnectionPending.
        /// </summary>
        public bool CanOpenPopup
        {
            get
            {
                return ((ConnectionState != EnumConnectionState.Connected) && (ConnectionState != EnumConnectionState.ConnectionPending));
            }
        }

        public ICommand CommandOpenPopup { get; private set; }
        #endregion

        #region constructors
        /// <summary>
        /// The order matters. The element and the tooltip view model must be stored before the
        /// first UpdateStateImageAndText call, which resolves resources through the element and
        /// writes tooltip flags. The model must also exist, because that call reads its state.
        /// PopupIsOpen is already false at this point, so that assignment raises nothing.
        /// </summary>
        public ConnectionStateControlViewModel(IComfyToolTipViewModel _vmComfyToolTip, FrameworkElement _element)
        {
            m_element = _element;

            PopupIsOpen = false;
            m_comfyToolTipViewModel = _vmComfyToolTip;

            InitModel();
            InitCommands();
            UpdateStateImageAndText(m_model.ConnectionState);
        }
        #endregion

        #region private helper methods
        private static object FindResource(FrameworkElement _element, object _sResourceKey)
        {
            return _element.FindResource(_sResourceKey);
        }
        private Viewbox GetViewboxFromImageResources(string _sImageResourceKey)
        {
            object imageResource = FindResource(m_element, _sImageResourceKey);
            Viewbox image = imageResource as Viewbox;
            return image;
        }

        private void InitCommands()
        {
            // CanExecute reads CanOpenPopup, and OnPopup_DoOpen checks it again before opening.
            CommandOpenPopup = new RelayCommand(exec => OnPopup_DoOpen(), can => CanOpenPopup);
        }

        private void InitModel()
        {
            m_model = new ConnectionStateModel();
            m_model.PropertyChanged += new PropertyChangedEventHandler(OnModel_PropertyChanged);
            }

        /// <summary>
        /// Setting false first makes the true assignment a real change. PopupIsOpen then raises
        /// PropertyChanged even when the flag was left true from an earlier opening, which lets a
        /// bound popup open again.
        /// </summary>
        private void OnPopup_DoOpen()
        {
            if (CanOpenPopup)
            {
                PopupIsOpen = false;
                PopupIsOpen = true;
            }
        }

        private void OnModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshPropertyDependencies(e.PropertyName);
        }

        /// <summary>
        /// Only model notifications named ConnectionState lead to a display refresh.
        /// </summary>
        private void RefreshPropertyDependencies(string _sPropertyName)
        {
            if (_sPropertyName == sPROPERTY_NAME_CONNECTION_STATE)
            {
                RefreshConnectionStateDependendProperties();
            }
        }

        private void RefreshConnectionStateDependendProperties()
        {
            EnumConnectionState eConState = m_model.ConnectionState;
            UpdateStateImageAndText(eConState);
        }

        private Viewbox SetImageConnectionStateToNotConnectedError()
        {
            Viewbox img = GetViewboxFromImageResources("ImgFailure");
            return img;
        }

        private Viewbox SetImageConnectionStateToPending()
        {
            Viewbox img = GetViewboxFromImageResources("ImgProgress");
            return img;
        }

        private Viewbox SetImageConnectionStateToConnected()
        {
            Viewbox img = GetViewboxFromImageResources("ImgOK");
            return img;
        }

        private Viewbox SetImageConnectionStateToNotConnectedWarning()
        {
            Viewbox img = GetViewboxFromImageResources("ImgWarningRed");
            return img;
        }

        /// <summary>
        /// The mapping from the pending flag and the exception to a state lives in
        /// DeviceCommunication.GetConnectionState. The result goes through the ConnectionState
        /// setter, so an unchanged state causes no refresh.
        /// </summary>
        public void Update(Boolean _fIsPending, Exception _exError)
        {
            ConnectionState = DeviceCommunication.GetConnectionState(_fIsPending, _exError);
        }

        /// <summary>
        /// Rotation is cleared and the tooltip's connection error flag is set before every switch.
        /// As a result, only ConnectionPending ends with a rotating image, and the tooltip starts
        /// from the connection-error case even for Connected. NotConnected and the specific error
        /// states share the warning image, while plain ConnectionError alone uses the failure
        /// image. Values outside the listed cases throw InvalidEnumArgumentException.
        /// </summary>
        private void UpdateStateImageAndText(EnumConnectionState _eConnectionState, Exception _ex = null)
        {
            StateImageDoRotate = false;
            m_comfyToolTipViewModel.IsConnectionError = true;

            switch (_eConnectionState)
            {
                case EnumConnectionState.NotConnected:
                    StateImage = SetImageConnectionStateToNotConnectedWarning();
                    StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStateNotConnected;
                    break;
                case EnumConnectionState.Connected:
                    StateImage = SetImageConnectionStateToConnected();
                    StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStateConnected;
                    break;
                case EnumConnectionState.ConnectionPending:
                    StateImage = SetImageConnectionStateToPending();
                    StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStatePending;
                    StateImageDoRotate = true;
                    break;
                case EnumConnectionState.ConnectionError:
                    StateImage = SetImageConnectionStateToNotConnectedError();
                    String sErrorMessage = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStateError;
                    StateText = sErrorMessage;
                    break;
                case EnumConnectionState.ConnectionErrorInvalidIndividualAddress:
                    StateImage = SetImageConnectionStateToNotConnectedWarning();
                    StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStateErrorIndividualAddress;
                    break;
                case EnumConnectionState.ConnectionErrorNoConnectionAvailable:
                    StateImage = SetImageConnectionStateToNotConnectedWarning();
                    StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStateErrorNoConnectionAvailable;
                    break;
                case EnumConnectionState.ConnectionErrorNoResponseReceived:
                    StateImage = SetImageConnectionStateToNotConnectedWarning();
                    StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStateErrorNoResponseReceived;
                    break;
                case EnumConnectionState.ConnectionErrorInvalidHardwareType:
                    StateImage = SetImageConnectionStateToNotConnectedWarning();
                    StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStateErrorInvalidHardwareType;
                    // With ComfyToolTipViewModel as the tooltip model, raising this flag after
                    // IsConnectionError was set above first resets all three flags. Afterwards
                    // only IsInvalidHardwareType is true, and the headline shows the hardware-type
                    // text. A later NotConnected update sets IsConnectionError again, which clears
                    // this flag.
                    m_comfyToolTipViewModel.IsInvalidHardwareType = true;
                    break;
                case EnumConnectionState.ConnectionErrorInvalidProjectDeviceId:
                    StateImage = SetImageConnectionStateToNotConnectedWarning();
                    StateText = Dratalix.CS.DaliGwDca.Properties.Resources.sHintConnectionStateErrorInvalidProjectDeviceId;
                    // Works like the hardware-type case: with ComfyToolTipViewModel, this flag
                    // replaces the connection error flag set at the start of the method.
                    m_comfyToolTipViewModel.IsInvalidProjectDeviceId = true;
                    break;
                default:
                    throw new InvalidEnumArgumentException("_eConnectionState", (int)_eConnectionState, typeof(EnumConnectionState));

            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
        #endregion

    }

}
