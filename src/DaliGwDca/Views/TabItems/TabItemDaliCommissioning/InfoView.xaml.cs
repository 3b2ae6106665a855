/*
 * Wraps a hint text, a status image and one action button into a reusable WPF panel. The
 * constructor wires the button, Init then stores the logger and sets both texts, and later calls
 * toggle visibility, enabling and the image. Each button click is passed on as InfoActionCalled
 * with this view as sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Views
{
  /// <summary>
  /// Interaktionslogik für InfoView.xaml
  /// </summary>
  public partial class InfoView : UserControl
  {
    #region [Attributes]

    private ILogger m_log;

    #endregion [Attributes]

    #region [Events]
    /// <summary>
    /// Raised on each click of btnInfoAction; handlers receive the button's original
    /// RoutedEventArgs but this view, not the button, as sender.
    /// </summary>
    public event EventHandler<RoutedEventArgs> InfoActionCalled;
    #endregion [Events]

    #region [Construct]

    public InfoView()
    {
      this.InitializeComponent();
      this.InitControls();
    }

    #endregion [Construct]

    #region [Initializations]

    /// <summary>
    /// Can be called at any time after construction; the click wiring already exists, so Init only
    /// stores the logger and sets the two texts.
    /// </summary>
    public void Init(ILogger _log, string _sHintInfoText, string _sInfoActionText)
    {
      m_log = _log;
      this.SetHintInfoText(_sHintInfoText);
      this.SetInfoActionText(_sInfoActionText);
    }

    private void InitControls()
    {
      this.RegisterEventHandler();
    }

    private void RegisterEventHandler()
    {
      // Removing first keeps a repeated call from attaching the handler twice; removing a handler
      // that is not attached does nothing.
      this.UnregisterEventHandler();
      this.btnInfoAction.Click += OnBtnInfoAction_Click;
    }
    private void UnregisterEventHandler()
    {
      this.btnInfoAction.Click -= OnBtnInfoAction_Click;
    }

    #endregion [Initializations]

    #region [EventHandler]

    private void OnBtnInfoAction_Click(object sender, RoutedEventArgs e)
    {
      this.FireEventInfoActionCalled(e);
    }

    #endregion [EventHandler]

    #region [Methods]

    /// <summary>
    /// Hidden, unlike Collapsed, keeps the control's layout space, so surrounding controls do not
    /// shift.
    /// </summary>
    public void Hide()
    {
      this.Visibility = Visibility.Hidden;
    }

    public void SetInfoActionText(string _sInfoActionText)
    {
      this.btnInfoAction.Content = _sInfoActionText;
    }

    public void SetHintInfoText(string _sHintInfoText)
    {
      this.lbHintInfo.Text = _sHintInfoText;
    }

    public void Show()
    {
      this.Visibility = Visibility.Visible;
    }

    public Visibility GetVisibility()
    {
      return this.Visibility;
    }

    /// <summary>
    /// WPF passes IsEnabled down to child elements, so false here also disables the button even
    /// after EnableBtnInfoAction was called.
    /// </summary>
    public void Enabled(bool _fIsEnabled)
    {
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

    public void EnableBtnInfoAction()
    {
      this.btnInfoAction.IsEnabled = true;
    }

    public void DisableBtnInfoAction()
    {
      this.btnInfoAction.IsEnabled = false;
    }

    public void ShowBtnInfoAction()
    {
      this.btnInfoAction.Visibility = Visibility.Visible;
    }

    public void HideBtnInfoAction()
    {
      this.btnInfoAction.Visibility = Visibility.Hidden;
    }

    public void SetImageToError()
    {
      // FindResource throws if the key is not found; if the resource is not a Viewbox, the as-cast
      // yields null and the image area becomes empty.
      this.ccImgInfo.Content = this.FindResource("ImgFailure") as Viewbox;
    }

    public void SetImageToInfo()
    {
      this.ccImgInfo.Content = this.FindResource("ImgInfo") as Viewbox;
    }

    public void SetImageToReady()
    {
      this.ccImgInfo.Content = this.FindResource("ImgOK") as Viewbox;
    }

    public void SetImageToWarningRed()
    {
      this.ccImgInfo.Content = this.FindResource("ImgWarningRed") as Viewbox;
    }

    public void SetImageToWarningYellow()
    {
      this.ccImgInfo.Content = this.FindResource("ImgWarningYellow") as Viewbox;
    }
    #endregion [Methods]

    #region [Fire Events]

    private void FireEventInfoActionCalled(RoutedEventArgs _eventArgs)
    {
      InfoActionCalled?.Invoke(this, _eventArgs);
    }

    #endregion [Fire Events]
  }
}
