/*
 * Shows the progress of a DALI device search: a hint text, a status image that can spin or stand
 * still, counts of old and new devices, and Close and Cancel buttons. The constructor wires both
 * buttons; Init only stores the logger and ETS info. The search owner feeds states and counts
 * through UpdateProgressLabels and swaps images and styles, while clicks go back out as
 * BtnCloseClick and BtnCancelClick. A cancel click also updates this view itself before its event
 * fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Views
{
  /// <summary>
  /// Interaktionslogik für RealDevicesSearchProgressView.xaml
  /// </summary>
  public partial class RealDevicesSearchProgressView : UserControl
  {

    #region [Attributes]

    private ILogger m_log;
    private IEtsInfo m_etsInfo;

    #endregion [Attributes]

    #region [Events]
    public event EventHandler<RoutedEventArgs> BtnCloseClick;
    /// <summary>
    /// Raised once per accepted cancel click; because the button is disabled just before raising,
    /// another click cannot fire it until EnableBtnCancel is called.
    /// </summary>
    public event EventHandler<RoutedEventArgs> BtnCancelClick;
    #endregion [Events]

    #region [Construct]

    public RealDevicesSearchProgressView()
    {
      this.InitializeComponent();
      this.InitControls();
    }

    #endregion [Construct]

    #region [Initializations]

    public void Init(ILogger _log, IEtsInfo _etsInfo)
    {
      m_log = _log;
      m_etsInfo = _etsInfo;
    }

    private void InitControls()
    {
      this.RegisterEventHandler();
    }

    private void RegisterEventHandler()
    {
      // Unregisters first so that calling this again never attaches either handler twice.
      this.UnregisterEventHandler();
      this.btnClose.Click += OnBtnClose_Click;
      this.btnCancel.Click += OnBtnCancel_Click;
    }

    private void UnregisterEventHandler()
    {
      this.btnClose.Click -= OnBtnClose_Click;
      this.btnCancel.Click -= OnBtnCancel_Click;
    }

    #endregion [Initializations]

    #region [EventHandler]

    private void OnBtnClose_Click(object sender, RoutedEventArgs e)
    {
      this.FireEventBtnCloseClick(e);
    }

    private void OnBtnCancel_Click(object sender, RoutedEventArgs e)
    {
      // The pending-cancellation text and the disabled button are set before subscribers run, so a
      // subscriber can still replace the text or re-enable the button.
      this.SetHintText(Properties.Resources.sHintSearchDevicesPendingCancelation);
      this.DisableBtnCancel();
      this.FireEventBtnCancelClick(e);
    }

    #endregion [EventHandler]

    #region [Methods]

    public void Hide()
    {
      this.Visibility = Visibility.Hidden;
    }

    public void HideInfoBlockDontClose()
    {
      // Hidden keeps the block's layout space, so the rest of the panel does not move when it
      // disappears.
      this.ccInfoBlockDontClose.Visibility = Visibility.Hidden;
    }

    public void SetHintText(string _sHintText)
    {
      this.lbHintDevicesSearchProgress.Text = _sHintText;
    }

    public void Show()
    {
      this.Visibility = Visibility.Visible;
    }

    public void ShowInfoBlockDontClose()
    {
      this.ccInfoBlockDontClose.Visibility = Visibility.Visible;
    }

    public Visibility GetVisibility()
    {
      return this.Visibility;
    }

    public void Enabled(bool _fIsEnabled)
    {
      // IsEnabled is inherited in WPF, so false here also disables both buttons regardless of
      // their own IsEnabled values.
      this.IsEnabled = _fIsEnabled;
    }

    public void Enable()
    {
      this.Enabled(true);
    }

    public void Disable()
    {
      this.Enabled(false);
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

    public void SetImageProgressToError()
    {
      this.ccImgProgress.Content = this.FindResource("ImgFailure") as Viewbox;
    }

    public void SetImageProgressToProgress()
    {
      this.ccImgProgress.Content = this.FindResource("ImgProgress") as Viewbox;
    }

    public void SetImageProgressToReady()
    {
      this.ccImgProgress.Content = this.FindResource("ImgOK") as Viewbox;
    }

    public void SetImageProgressToWarning()
    {
      this.ccImgProgress.Content = this.FindResource("ImgWarningYellow") as Viewbox;
    }

    public void RotateImageProgress()
    {
      // Only the style changes and the shown image stays, so pick the image with a
      // SetImageProgressTo method separately; FindResource throws on a missing key.
      this.ccImgProgress.Style = this.FindResource("StyleContentCtrlRotating") as Style;
    }

    public void FreezeImageProgress()
    {
      // Undoes RotateImageProgress by putting back the style whose key it replaced.
      this.ccImgProgress.Style = this.FindResource("StyleContentCtrl") as Style;
    }

    public void HideNumberOfDevicesControls()
    {
      this.ShowNumberOfDevicesControls(false);
    }

    public void ShowNumberOfDevicesControls()
    {
      this.ShowNumberOfDevicesControls(true);
    }

    private void ShowNumberOfDevicesControls(bool _fShow)
    {
      // Defaults to Hidden rather than Collapsed, so hiding keeps the panels' space; both panels
      // always share one visibility.
      Visibility eVisibility = Visibility.Hidden;
      if (_fShow)
      {
        eVisibility = Visibility.Visible;
      }
      this.spNumberOfOldDaliDevices.Visibility = eVisibility;
      this.spNumberOfNewDaliDevices.Visibility = eVisibility;
    }

    /// <summary>
    /// The counts arrive as ready-made strings and are shown unchanged. An unknown state throws in
    /// the hint lookup before either count is written, so the counts keep their previous text.
    /// </summary>
    public void UpdateProgressLabels(EnumSearchDaliEvgsState _eState, string _sNumberOfOldDevices, string _sNumberOfNewDevices)
    {
      this.SetHintText(this.GetTextFromSearchDaliEvgsState(_eState));
      this.lbAnzOldDaliDevices.Text = _sNumberOfOldDevices;
      this.lbAnzNewDaliDevices.Text = _sNumberOfNewDevices;
    }

    public void ClearProgressLabels()
    {
      // Empties the hint and both counts; the count panels keep their current visibility.
      this.SetHintText(String.Empty);
      this.lbAnzOldDaliDevices.Text = String.Empty;
      this.lbAnzNewDaliDevices.Text = String.Empty;
    }

    private string GetTextFromSearchDaliEvgsState(EnumSearchDaliEvgsState _eState)
    {
      string sResult = String.Empty;
      switch (_eState)
      {
        case EnumSearchDaliEvgsState.SearchDaliEvgs:
          sResult = Properties.Resources.sHintSearchDevicesProgressSearchDaliEvgs;
          break;
        case EnumSearchDaliEvgsState.ReadDaliLongAddresses:
          sResult = Properties.Resources.sHintSearchDevicesProgressReadDaliLongAddresses;
          break;
        case EnumSearchDaliEvgsState.ReadDaliDeviceTypes:
          sResult = Properties.Resources.sHintSearchDevicesProgressReadDaliDeviceTypes;
          break;
        case EnumSearchDaliEvgsState.ReadSubInfoOfDaliDeviceTypes:
          sResult = Properties.Resources.sHintSearchDevicesProgressReadSubInfoOfDaliDeviceTypes;
          break;
        case EnumSearchDaliEvgsState.CreateDaliRealDevices:
          sResult = Properties.Resources.sHintSearchDevicesProgressCreateDaliRealDevices;
          break;
        case EnumSearchDaliEvgsState.Completed:
          sResult = Properties.Resources.sHintSearchDevicesProgressCompleted;
          break;
        default:
          // Any value outside the six listed cases, such as an integer cast to the enum, throws
          // here instead of yielding empty hint text.
          throw new System.ComponentModel.InvalidEnumArgumentException(nameof(_eState), (int)_eState, typeof(EnumSearchDaliEvgsState));
      }
      return sResult;
    }

    #endregion [Methods]

    #region [Fire Events]

    private void FireEventBtnCloseClick(RoutedEventArgs _eventArgs)
    {
      BtnCloseClick?.Invoke(this, _eventArgs);
    }

    private void FireEventBtnCancelClick(RoutedEventArgs _eventArgs)
    {
      BtnCancelClick?.Invoke(this, _eventArgs);
    }

    #endregion [Fire Events]

  }
}
