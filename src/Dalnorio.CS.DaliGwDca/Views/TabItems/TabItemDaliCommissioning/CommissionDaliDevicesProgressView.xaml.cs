/*
 * A WPF user control that shows the progress of commissioning DALI devices through a hint text, a
 * progress image, an info block and Close and Cancel buttons. The constructor wires both button
 * clicks to handlers that re-raise them as the control's own BtnCloseClick and BtnCancelClick
 * events, so a host subscribes to those instead of the buttons. Cancel also switches the hint to a
 * pending-cancellation text and disables itself before raising its event. The host drives
 * everything else through public methods: Init stores a logger and ETS info, UpdateProgressLabels
 * turns a state value into a resource text, and the image methods swap the shown Viewbox and its
 * still or rotating style.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.Runtime;
using System.Runtime.Remoting.Metadata;
using System.Runtime.Remoting.Metadata.W3cXsd2001;

using Dratalix.CS.DaliGwDca.Controls;

using Knx.Ets.Common.Types;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for CommissionDaliDevicesProgressView.xaml
    /// </summary>
    public partial class CommissionDaliDevicesProgressView : UserControl
    {
        #region Class private objects

        /// <summary>
        /// Both stay null until Init is called.
        /// </summary>
        private ILogger m_log = null;
        private IEtsInfo m_etsInfo = null;

        #endregion Class private objects

        #region Class constructors

        public CommissionDaliDevicesProgressView()
        {
            // Must run before InitControls, because the button fields are created from the XAML
            // here and are null before it.
            InitializeComponent();

            InitControls();
        }

        #endregion Class constructors

        #region Class public methods

        /// <summary>
        /// Only stores the references, replacing any set by an earlier call.
        /// </summary>
        public void Init(ILogger _log, IEtsInfo _etsInfo)
        {
            m_log = _log;
            m_etsInfo = _etsInfo;
        }

        #endregion Class public methods

        #region Class private methods

        private void InitControls()
        {
            RegisterEventHandler();
        }

        #region Methods (implicitly) called by events

        private void RegisterEventHandler()
        {
            // Removing first keeps each handler attached once, even if this method runs again.
            // Removing a handler that is not attached does nothing. Removing through a new
            // delegate works because delegates compare equal by target and method.
            UnRegisterEventHandler();

            btnClose.Click += new RoutedEventHandler(OnBtnClose_Click);
            btnCancel.Click += new RoutedEventHandler(OnBtnCancel_Click);
        }

        private void UnRegisterEventHandler()
        {
            btnClose.Click -= new RoutedEventHandler(OnBtnClose_Click);
            btnCancel.Click -= new RoutedEventHandler(OnBtnCancel_Click);
        }

        private void OnBtnClose_Click(object sender, RoutedEventArgs e)
        {
            FireEventBtnCloseClick(e);
        }

        private void OnBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The hint and the disabled button are set before subscribers run. A second click
            // cannot raise BtnCancelClick again until a caller uses EnableBtnCancel.
            SetHintText(Properties.Resources.sHintCommissionDaliDevicesPendingCancelation);
            DisableBtnCancel();

            FireEventBtnCancelClick(e);
        }

        #endregion Methods (implicitly) called by events

        #endregion Class private methods

        #region Class public methods

        public void Hide()
        {
            // Hidden keeps the control's layout space, unlike Collapsed.
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        public void HideInfoBlockDontClose()
        {
            this.ccInfoBlockDontClose.Visibility = System.Windows.Visibility.Hidden;
        }

        public void SetHintText(string _sHintText)
        {
            this.tbHintCommissionDaliDevicesProgress.Text = _sHintText;
        }

        public void Show()
        {
            this.Visibility = System.Windows.Visibility.Visible;
        }

        public void ShowInfoBlockDontClose()
        {
            this.ccInfoBlockDontClose.Visibility = System.Windows.Visibility.Visible;
        }

        #region Methods belonging to properties

        public Visibility GetVisibility()
        {
            return this.Visibility;
        }

        public void Enabled(bool _fIsEnabled)
        {
            // In WPF, disabling the whole control also disables its child elements, including both
            // buttons, whatever their own IsEnabled values are.
            this.IsEnabled = _fIsEnabled;
        }

        public void Enable()
        {
            Enabled(true);
        }

        public void Disable()
        {
            Enabled(false);
        }

        public void EnableBtnClose()
        {
            this.btnClose.IsEnabled = true;
        }

        public void DisableBtnClose()
        {
            this.btnClose.IsEnabled = false;
        }

        public void EnableBtnCancel()
        {
            this.btnCancel.IsEnabled = true;
        }

        public void DisableBtnCancel()
        {
            this.btnCancel.IsEnabled = false;
        }

        #endregion Methods belonging to properties

        #region Event methods

        /// <summary>
        /// Raised only from the button handlers, with this control as sender and the button's
        /// RoutedEventArgs passed through unchanged.
        /// </summary>
        public event EventHandler<RoutedEventArgs> BtnCloseClick;
        public event EventHandler<RoutedEventArgs> BtnCancelClick;

        #endregion Event methods

        #region Methods for modification of ContentControl ccImgProgress

        public void SetImageProgressToError()
        {
            // FindResource throws if no resource with the key is found. If the resource is not a
            // Viewbox, the "as" cast gives null and the content becomes empty.
            ccImgProgress.Content = this.FindResource("ImgFailure") as Viewbox;
        }

        public void SetImageProgressToProgress()
        {
            ccImgProgress.Content = this.FindResource("ImgProgress") as Viewbox;
        }

        public void SetImageProgressToReady()
        {
            ccImgProgress.Content = this.FindResource("ImgOK") as Viewbox;
        }

        public void SetImageProgressToWarning()
        {
            ccImgProgress.Content = this.FindResource("ImgWarningRed") as Viewbox;
        }

        public void RotateImageProgress()
        {
            // The rotation comes from the style alone, and FreezeImageProgress switches back to
            // the plain style. Image and style are set independently, so a finished run may call
            // SetImageProgressToReady and then FreezeImageProgress.
            ccImgProgress.Style = this.FindResource("StyleContentCtrlRotating") as Style;
        }

        public void FreezeImageProgress()
        {
            ccImgProgress.Style = this.FindResource("StyleContentCtrl") as Style;
        }

        #endregion Methods for ContentControl ccImgProgress

        #region Methods for modification content of labels

        public void UpdateProgressLabels(EnumCommissionDaliEvgsState _eState, string _sEvgNumber)
        {
            // Only the state picks the text. For example, WriteDaliLongAddresses shows the
            // long-address hint resource.
            SetHintText(GetTextFromCommissionDaliEvgsState(_eState));
        }

        public void ClearProgressLabels()
        {
            // An empty string leaves the hint area blank without hiding it.
            SetHintText(string.Empty);
        }

        private string GetTextFromCommissionDaliEvgsState(EnumCommissionDaliEvgsState _eState)
        {
            string sRet = string.Empty;

            switch (_eState)
            {
                case EnumCommissionDaliEvgsState.CommissionDaliEvgs:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressCommissionDaliEvgs;
                    break;
                case EnumCommissionDaliEvgsState.WriteGroupAssignmentTables:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressWriteGroupAssignmentTables;
                    break;
                case EnumCommissionDaliEvgsState.WriteDaliDeviceTypes:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressWriteDaliDeviceTypes;
                    break;
                case EnumCommissionDaliEvgsState.WriteSubInfoOfDaliDeviceTypes:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressWriteSubInfoOfDaliDeviceTypes;
                    break;
                case EnumCommissionDaliEvgsState.WriteDaliLongAddresses:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressWriteDaliLongAddresses;
                    break;
                case EnumCommissionDaliEvgsState.UpdateEvgGroupAssignments:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressUpdateEvgGroupAssignments;
                    break;
                case EnumCommissionDaliEvgsState.UpdateEvgShortAddressAssignments:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressUpdateEvgShortAddressAssignments;
                    break;
                case EnumCommissionDaliEvgsState.DaliEvgsCompleted:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressDaliEvgsCompleted;
                    break;
                case EnumCommissionDaliEvgsState.DaliGroupsCompleted:
                    sRet = Properties.Resources.sHintCommissionDaliDevicesProgressDaliGroupsCompleted;
                    break;

                default:
                    // Any value outside the nine named cases, such as an integer cast to the enum,
                    // throws with the parameter name and its numeric value. The hint text is then
                    // left unchanged.
                    throw new InvalidEnumArgumentException(nameof(_eState), (int)_eState, typeof(EnumCommissionDaliEvgsState));
            }

            return sRet;
        }

        #endregion Methods for modification of labels

        #endregion Class public methods

        #region Methods to fire events

        private void FireEventBtnCloseClick(RoutedEventArgs _eventArgs)
        {
            // The null-conditional call skips raising when nothing is subscribed. Handlers run
            // synchronously on the thread that handled the click.
            BtnCloseClick?.Invoke(this, _eventArgs);
        }

        private void FireEventBtnCancelClick(RoutedEventArgs _eventArgs)
        {
            BtnCancelClick?.Invoke(this, _eventArgs);
        }

        #endregion Methods to fire events
    }
}
