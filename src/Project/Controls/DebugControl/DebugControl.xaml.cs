/*
 * Runs a debug panel that writes timestamped diagnostic lines into a message text box. Button
 * handlers collect device parameters, application and host information, and identity data read
 * from each device's interface object, or reset parameters to their defaults. Every output line
 * goes through ShowDebugMsg, which formats the text, adds a timestamp and appends it, switching to
 * the UI thread when needed. Init supplies the database manager used by the parameter buttons, and
 * the Devices setter supplies the list walked by the device-info button. Auto scrolling is a
 * TextChanged subscription that the checkbox adds or removes, and the close button is passed on to
 * subscribers through BtnCloseClick.
 */
using Dratalix.Knx.Ets.Sdk.Product;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.Controls
{
  /// <summary>
  /// Interaction logic for DebugControl.xaml
  /// </summary>
  public partial class DebugControl : UserControl
  {
    #region // Members

    /// <summary>
    /// Appended after every message, so each ShowDebugMsg call adds exactly one line to the text
    /// box.
    /// </summary>
    private const string sNEW_LINE = "\r\n";
    private const string sSEPARATOR_TIME_STAMP = ": ";
    /// <summary>
    /// Formats a 16-bit value as 0x followed by four upper-case hex digits; for example, 171
    /// becomes 0x00AB.
    /// </summary>
    private const string sFORMAT_2_OCTET_HEX = "0x{0:X4}";
    /// <summary>
    /// Prints the first build-id word in plain decimal and the second zero-padded to five digits;
    /// words 1 and 234 give "1.00234".
    /// </summary>
    private const string sFORMAT_BUILD_ID = "{0}.{1:D5}";
    /// <summary>
    /// Uses 24-hour time with millisecond resolution, so messages written in quick succession can
    /// still be told apart.
    /// </summary>
    private const string sFORMAT_TIME_STAMP = "yyyy.MM.dd HH:mm:ss.fff";
    private const string sMSG_INVALID_ARGUMENT = "Argument is not valid. ['{0}' must not be 'null']";

    private IEtsInfo m_etsInfo;
    private IProject m_project;
    private IDatabaseManager m_databaseManager;
    /// <summary>
    /// Mirrors the auto-scroll checkbox; it must be set before InitControls copies it into the
    /// checkbox.
    /// </summary>
    private bool m_fIsAutoScrollEnabled;
    /// <summary>
    /// Stays null until the Devices setter runs; the setter replaces a null value with an empty
    /// list.
    /// </summary>
    private List<ICSDevice> m_liDevices;

    #endregion


    #region // Constructor

    /// <summary>
    /// InitializeComponent must run first because InitControls uses the named XAML elements, and
    /// the auto-scroll flag must be set before InitControls reads it. The control starts disabled
    /// and hidden.
    /// </summary>
    public DebugControl()
    {
      InitializeComponent();

      m_fIsAutoScrollEnabled = true;
      m_databaseManager = null;

      InitControls();
    }

    #endregion


    #region // Events

    /// <summary>
    /// Raised with the original routed arguments of the close button click; the sender is this
    /// control, not the button.
    /// </summary>
    public event EventHandler<RoutedEventArgs> BtnCloseClick;

    #endregion


    #region // Properties

    /// <summary>
    /// Write-only. The device-info button is enabled only while the assigned list has entries,
    /// which keeps ShowDevicesInfo from running before a list exists.
    /// </summary>
    public List<ICSDevice> Devices
    {
      set
      {
        // initialise list if value contains NULL otherwise assign value
        m_liDevices = value != null ? value : new List<ICSDevice>();

        // set button state
        btnShowDeviceInfo.IsEnabled = m_liDevices.Count > 0;
      }
    }

    #endregion


    #region // Interface

    /// <summary>
    /// Calling Init again replaces the stored references. The database manager passed here is what
    /// the parameter-listing and reset buttons read.
    /// </summary>
    public void Init(IEtsInfo _etsInfo, IProject _project, IDatabaseManager _databaseManager)
    {
      // save references
      m_etsInfo = _etsInfo;
      m_project = _project;
      m_databaseManager = _databaseManager;

      Enable(true);
    }

    /// <summary>
    /// The checkbox is set before the handlers are registered, so this initial assignment does not
    /// run the Checked handler.
    /// </summary>
    private void InitControls()
    {
      // init checkbox for auto scrolling with internal member value
      cbAutoScrollEnabled.IsChecked = m_fIsAutoScrollEnabled;

      // disable some buttons via default
      btnShowDeviceInfo.IsEnabled = false;

      // check button states
      btnResetDeviceParams.IsEnabled = true;
      btnNotUsed2.IsEnabled = false;

      // register event handler
      RegisterEventHandler();

      // disable control via method
      Enable(false);

      // hide control at first
      Hide();
    }

    /// <summary>
    /// Visible and Hidden both keep the control's layout space in WPF; only Collapsed would release
    /// it.
    /// </summary>
    public void Show()
    {
      Visibility = Visibility.Visible;
    }

    public void Hide()
    {
      Visibility = Visibility.Hidden;
    }

    public void Enable(bool _fEnabled)
    {
      // do nothing because this control has no edit fields
    }

    #endregion


    #region // Auto scrolling

    /// <summary>
    /// Removing the handler before adding it keeps at most one subscription, so repeated enabling
    /// never scrolls twice per change; removing a handler that is not attached does nothing.
    /// </summary>
    private void EnableAutoScrolling()
    {
      tbMessages.TextChanged -= OnTbMessages_TextChanged;
      tbMessages.TextChanged += OnTbMessages_TextChanged;
    }

    private void DisableAutoScrolling()
    {
      tbMessages.TextChanged -= OnTbMessages_TextChanged;
    }

    #endregion


    #region // Event handler

    /// <summary>
    /// Unregisters first so a second call cannot double-subscribe. Auto scrolling is subscribed
    /// unconditionally, matching the checked state InitControls gives the checkbox.
    /// </summary>
    private void RegisterEventHandler()
    {
      UnregisterEventHandler();

      // close button
      btnClose.Click += OnBtnClose_Click;

      // text box (messages)
      EnableAutoScrolling();

      // checkbox (auto scroll enabled)
      cbAutoScrollEnabled.Checked += OnCbAutoScrollEnabled_Checked;
      cbAutoScrollEnabled.Unchecked += OnCbAutoScrollEnabled_Unchecked;

      // clear button
      btnClear.Click += OnBtnClear_Click;

      // show device params
      btnShowDeviceParams.Click += OnBtnShowDeviceParams_Click;

      // show app info
      btnShowAppInfo.Click += OnBtnShowAppInfo_Click;

      // show device info
      btnShowDeviceInfo.Click += OnBtnShowDeviceInfo_Click;

      // reset device params
      btnResetDeviceParams.Click += OnBtnResetDeviceParams_Click;

      // not used 2 button
      btnNotUsed2.Click += OnBtnNotUsed2_Click;

      // not yet used 3 button
      btnNotUsed3.Click += OnBtnNotUsed3_Click;
    }

    private void UnregisterEventHandler()
    {
      // close button
      btnClose.Click -= OnBtnClose_Click;

      // text box (messages)
      DisableAutoScrolling();

      // clear button
      btnClear.Click -= OnBtnClear_Click;

      // show device params
      btnShowDeviceParams.Click -= OnBtnShowDeviceParams_Click;

      // show app info
      btnShowAppInfo.Click -= OnBtnShowAppInfo_Click;

      // show device info
      btnShowDeviceInfo.Click -= OnBtnShowDeviceInfo_Click;

      // reset device params
      btnResetDeviceParams.Click -= OnBtnResetDeviceParams_Click;

      // not used 2 button
      btnNotUsed2.Click -= OnBtnNotUsed2_Click;

      // not yet used 3 button
      btnNotUsed3.Click -= OnBtnNotUsed3_Click;
    }

    /// <summary>
    /// Runs on every text change, including Clear. It remembers the element focused within this
    /// control's focus scope, briefly focuses the text box to place the caret at the end and scroll
    /// down, then hands focus back.
    /// </summary>
    private void OnTbMessages_TextChanged(object sender, TextChangedEventArgs e)
    {
      TextBox tbSender = sender as TextBox;

      // save reference to actual focused element
      IInputElement oldFocusedElement = FocusManager.GetFocusedElement(this);

      // set focus to textbox containing messages
      tbSender.Focus();

      // set focus to end of text
      tbSender.CaretIndex = tbSender.Text.Length;
      tbSender.ScrollToEnd();

      // set focus to old element
      FocusManager.SetFocusedElement(this, oldFocusedElement);
    }

    private void OnCbAutoScrollEnabled_Checked(object sender, RoutedEventArgs e)
    {
      OnCbAutoScrollEnabled_CheckedChanged(sender, e);
    }

    private void OnCbAutoScrollEnabled_Unchecked(object sender, RoutedEventArgs e)
    {
      OnCbAutoScrollEnabled_CheckedChanged(sender, e);
    }

    /// <summary>
    /// Shared by Checked and Unchecked. An indeterminate (null) state counts as disabled because
    /// GetValueOrDefault returns false.
    /// </summary>
    private void OnCbAutoScrollEnabled_CheckedChanged(object sender, RoutedEventArgs e)
    {
      CheckBox cb;
      bool? toggledState;

      // store checked state
      cb = sender as CheckBox;
      toggledState = cb.IsChecked;
      m_fIsAutoScrollEnabled = toggledState.GetValueOrDefault();

      // apply toggled state
      if (m_fIsAutoScrollEnabled == true)
      {
        EnableAutoScrolling();
      }
      else
      {
        DisableAutoScrolling();
      }
    }

    private void OnBtnClose_Click(object sender, RoutedEventArgs e)
    {
      FireEventBtnCloseClick(e);
    }

    private void OnBtnClear_Click(object sender, RoutedEventArgs e)
    {
      ClearMessages();
    }

    /// <summary>
    /// Returns silently when Init has not supplied a database manager. First prints every active
    /// tagged parameter instance ref, then the refs whose parameter id was already seen, then each
    /// duplicated id once. For ids 5, 7, 5, 5 this reports two duplicate refs and one duplicate id,
    /// 5.
    /// </summary>
    private void OnBtnShowDeviceParams_Click(object sender, RoutedEventArgs e)
    {
      if (m_databaseManager == null)
      {
        return;
      }

      ShowDebugMsg("Device Parameters");
      ShowDebugMsg("-----------------");

      List<IParameterInstanceRef> liParameterInstanceRef = m_databaseManager.DeviceParameters.Parameters.ActiveParameterInstanceRefsWithTag;
      ShowDebugMsg("{0} Params", liParameterInstanceRef.Count);

      // List to store parameter ids
      List<uint> liParameterIds = new List<uint>();
      // List to store parameter ids, which are duplicate
      List<uint> liDuplicateParameterIds = new List<uint>();
      // List to store parameter instance ref, which are duplicate
      List<IParameterInstanceRef> liDuplicateParameterInstanceRefs = new List<IParameterInstanceRef>();

      // list all param ids and their values
      foreach (IParameterInstanceRef oParameterInstanceRef in liParameterInstanceRef)
      {
        // show debug message for this parameter instance ref
        ShowDebugMsgForParameterInstanceRef(oParameterInstanceRef);

        // Refs without a ParameterRef have no tag to take an id from, so they are printed but left
        // out of duplicate detection.
        if (oParameterInstanceRef.ParameterRef != null)
        {
          // get param id
          UInt32 uParaId = ParameterManager.GetParaIdFromTag(oParameterInstanceRef.ParameterRef.Tag);

          // check if para id is already stored
          if (!liParameterIds.Contains(uParaId))
          {
            // para id not stored -> store it
            liParameterIds.Add(uParaId);
          }
          else
          {
            // para id already stored -> duplicate found!

            // store duplicate in list of parameter instance ref
            liDuplicateParameterInstanceRefs.Add(oParameterInstanceRef);

            // store duplicates in list of duplicate param ids
            if (!liDuplicateParameterIds.Contains(uParaId))
            {
              liDuplicateParameterIds.Add(uParaId);
            }
          }
        }
      }

      // output separator after list of all parameter refs
      ShowDebugMsg("-----------------");

      ShowDebugMsgNewLine();

      // output list of duplicates in parameter instance refs
      ShowDebugMsg("------------------------------------");
      ShowDebugMsg("Device Parameters with duplicate IDs");
      ShowDebugMsg("------------------------------------");
      // Counts duplicate refs, not distinct ids; the ids are counted separately below.
      ShowDebugMsg("{0} Params", liDuplicateParameterInstanceRefs.Count);

      // output debug messages for all parameter instance refs, which are duplicates
      if (liDuplicateParameterInstanceRefs.Count > 0)
      {
        foreach (IParameterInstanceRef oParameterInstanceRef in liDuplicateParameterInstanceRefs)
        {
          ShowDebugMsgForParameterInstanceRef(oParameterInstanceRef);
        }
      }
      else
      {
        ShowDebugMsg("No device parameters with duplicate IDs found!");
      }

      // output separator before IDs of duplicates
      ShowDebugMsg("------------------------------------");

      ShowDebugMsgNewLine();

      // output list of duplicates in parameter ids
      ShowDebugMsg("-------------");
      ShowDebugMsg("Duplicate IDs");
      ShowDebugMsg("-------------");
      // Counts distinct duplicated ids; each id was added only once even when it occurs three or
      // more times.
      ShowDebugMsg("{0} Param IDs", liDuplicateParameterIds.Count);

      // output debug messages for all parameter ids, which are duplicates
      if (liDuplicateParameterIds.Count > 0)
      {
        foreach (UInt32 uDuplicateParaId in liDuplicateParameterIds)
        {
          ShowDebugMsg("Para ID: {0,6}", uDuplicateParaId);
        }
      }
      else
      {
        ShowDebugMsg("No duplicate IDs found!");
      }

      // output separator after IDs of duplicates
      ShowDebugMsg("-------------");

      ShowDebugMsgNewLine();
    }

    /// <summary>
    /// Prints id 0 and "-" placeholders when the ref has no ParameterRef. The id is right-aligned
    /// in 6 characters, and the name and ref id are left-padded to 60 and 45 so the columns line
    /// up.
    /// </summary>
    private void ShowDebugMsgForParameterInstanceRef(IParameterInstanceRef _pir)
    {
      UInt32 uParaId = 0;
      string sParaName = "-";
      string sParaRefId = "-";
      string sParaValue = string.Empty;

      // parameter element available?
      if (_pir.ParameterRef != null)
      {
        uParaId = ParameterManager.GetParaIdFromTag(_pir.ParameterRef.Tag);
        sParaName = _pir.ParameterRef.Name;
        sParaRefId = _pir.ParameterRef.Id;

        // Raw-typed parameters hold a byte array, so the value is printed as hex with a 0x prefix
        // instead of through ToString.
        if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeRaw)
        {
          // get value from parameter instance ref -> byte array
          byte[] ayValues = _pir.Value as byte[];
          // convert value into string
          sParaValue = string.Format("0x{0}", CSHelper.ConvertByteArrayToHexString(ayValues));
        }
        else
        {
          // just convert whatever the value is into string
          sParaValue = _pir.Value.ToString();
        }
      }

      ShowDebugMsg("Para ID: {0,6}; Name: {1,-60}; ID: {2,-45}; Value: {3}", uParaId, sParaName, sParaRefId, sParaValue);
    }

    private void OnBtnShowAppInfo_Click(object sender, RoutedEventArgs e)
    {
      string sAppInfoTitle = string.Empty;
      string sAppInfoProduct = string.Empty;
      string sAppInfoCompany = string.Empty;
      string sAppInfoCopyright = string.Empty;

      // get custom attributes of this assembly
      CSHelper.GetCustomAttributesFromAssembly(ref sAppInfoTitle, ref sAppInfoProduct, ref sAppInfoCompany, ref sAppInfoCopyright);

      ShowDebugMsg("App information:");
      ShowDebugMsg("----------------");
      ShowDebugMsg("Title       : {0}", sAppInfoTitle);
      ShowDebugMsg("Product     : {0}", "DALNORIO KNX DALI-2 Gateway secure DCA");
      ShowDebugMsg("ID          : {0}", "M008E-A01CF");
      ShowDebugMsg("Version     : {0}", CSHelper.GetVersionFromExecutingAssembly(false));
      ShowDebugMsg("Company     : {0}", "Dalnorio GmbH");
      ShowDebugMsg("Copyright   : {0}", sAppInfoCopyright);

      ShowDebugMsgNewLine();

      ShowDebugMsg("ETS information:");
      ShowDebugMsg("----------------");
      // Prints the host environment's version and the folder and base file name of its log.
      ShowDebugMsg("Version                          : {0}", CSVersion.GetEtsVersion().ToString());
      ShowDebugMsg("FolderOfEtsLog                   : {0}", CSEtsInfo.GetFolderOfEtsLog());
      ShowDebugMsg("FileNameWithoutExtensionOfEtsLog : {0}", CSEtsInfo.GetFileNameWithoutExtensionOfEtsLog());

      ShowDebugMsgNewLine();
    }

    private void OnBtnShowDeviceInfo_Click(object sender, RoutedEventArgs e)
    {
      ShowDevicesInfo();
    }

    /// <summary>
    /// Prints how many parameters the database holds, then resets the device's parameters to their
    /// defaults and prints the result string returned by the reset call.
    /// </summary>
    private void OnBtnResetDeviceParams_Click(object sender, RoutedEventArgs e)
    {
      ShowDebugMsg("Resetting parameters to default");
      ShowDebugMsg("Parameters in Database: {0}", ExportImportManager.CountParametersInDatabase(m_databaseManager.Device));
      string sResult = ExportImportManager.ResetToDefaultParameterValues(m_databaseManager.Device, true);
      ShowDebugMsg(sResult);

      ShowDebugMsgNewLine();
    }

    private void OnBtnNotUsed2_Click(object sender, RoutedEventArgs e)
    {
      ShowDebugMsg("Button not in use!");

      ShowDebugMsgNewLine();
    }

    private void OnBtnNotUsed3_Click(object sender, RoutedEventArgs e)
    {
      ShowDebugMsg("Button not in use!");

      ShowDebugMsgNewLine();
    }

    #endregion


    #region // Helper

    /// <summary>
    /// Collects every value first and prints them afterwards as one block. Values marked DB come
    /// from the product database, and values marked Device come from the device's interface object.
    /// The interface-object helpers return empty strings when no interface object exists, so those
    /// lines show blank values.
    /// </summary>
    private void ShowDeviceInfo(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      // basic device info
      string sDeviceId = _csDevice.Device.Id;
      string sDeviceName = _csDevice.Device.Name;
      string sDeviceDescription = _csDevice.Device.Description;
      string sIndividualAddress = _csDevice.Device.IndividualAddressString;

      // specific device info
      ushort wManufacturerId = _csDevice.GetManufacturerIdFromProductDataBase() ?? 0;
      string sManufacturerIdDB = string.Format(sFORMAT_2_OCTET_HEX, wManufacturerId);
      string sManufacturerIdFromIO = GetManufacturerIdFromInterfaceObjectDevice(_csDevice);
      // Prints the hardware-type bytes as two-digit upper-case hex separated by spaces, the same
      // layout the interface-object helpers use.
      string sHardwareTypeDB = CSHelper.ConvertByteArrayToString(_csDevice.Info.HardwareType, 16, "{0:X2}", " ");
      string sHardwareTypeFromIO = GetHardwareTypeFromInterfaceObjectDevice(_csDevice);
      string sSerialDecimalFromIOForDebug = GetSerialNumberFromInterfaceObjectDevice(_csDevice);
      string sVersionFromIO = GetVersionFromInterfaceObjectDevice(_csDevice);
      string sSwVersionFromIO = GetSwVersionFromInterfaceObjectDevice(_csDevice);
      string sSchemaVersionFromIO = GetSchemaVersionFromInterfaceObjectDevice(_csDevice);
      string sInstalledAppVersion = _csDevice.GetInstalledApplicationVersion(null);
      string sBuildIdFromIOAsHex = GetBuildIdAsHexFromInterfaceObjectDevice(_csDevice);
      string sBuildIdFromIOAsDecimal = GetBuildIdAsDecimalFromInterfaceObjectDevice(_csDevice);
      // Shows the state's enum name with its numeric value, as produced by GetDeviceStateString.
      string sDeviceState = GetDeviceStateString(_csDevice.Info.State);

      ShowDebugMsg("Device information:");
      ShowDebugMsg("-------------------");
      ShowDebugMsg("Id                     : {0}", sDeviceId);
      ShowDebugMsg("Name                   : {0}", sDeviceName);
      ShowDebugMsg("Description            : {0}", sDeviceDescription);
      ShowDebugMsg("Individual address     : {0}", sIndividualAddress);
      ShowDebugMsg("-------------------------------------------------");
      ShowDebugMsg("Locked for editing     : {0}", _csDevice.Device.LockedForEditing);
      ShowDebugMsg("-------------------------------------------------");
      ShowDebugMsg("Manufact. id (DB)      : {0}", sManufacturerIdDB);
      ShowDebugMsg("Manufact. id (Device)  : {0}", sManufacturerIdFromIO);
      ShowDebugMsg("Hardware type (DB)     : {0}", sHardwareTypeDB);
      ShowDebugMsg("Hardware type (Device) : {0}", sHardwareTypeFromIO);
      ShowDebugMsg("-------------------------------------------------");
      ShowDebugMsg("Serial number          : {0}", sSerialDecimalFromIOForDebug);
      ShowDebugMsg("-------------------------------------------------");
      ShowDebugMsg("Version                : {0}", sVersionFromIO);
      ShowDebugMsg("Software version       : {0}", sSwVersionFromIO);
      ShowDebugMsg("Schema version         : {0}", sSchemaVersionFromIO);
      ShowDebugMsg("-------------------------------------------------");
      ShowDebugMsg("Installed app version  : {0}", sInstalledAppVersion);
      ShowDebugMsg("Build id               : {0} ({1})", sBuildIdFromIOAsHex, sBuildIdFromIOAsDecimal);
      ShowDebugMsg("-------------------------------------------------");
      ShowDebugMsg("Device state           : {0}", sDeviceState);

      ShowDebugMsgNewLine();
    }

    /// <summary>
    /// A null entry in the list makes ShowDeviceInfo throw, which stops output for the remaining
    /// devices.
    /// </summary>
    private void ShowDevicesInfo()
    {
      foreach (ICSDevice csDevice in m_liDevices)
      {
        ShowDeviceInfo(csDevice);
      }
    }

    /// <summary>
    /// Like the other interface-object helpers, it fetches the interface object again on each call
    /// and returns an empty string when there is none.
    /// </summary>
    private string GetManufacturerIdFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      string sManufacturerId = string.Empty;

      IInterfaceObjectDevice ioDevice = _csDevice.GetInterfaceObjectDevice(null);

      if (ioDevice != null)
      {
        UInt16 wManufacturerId = ioDevice.ManufacturerId;
        sManufacturerId = string.Format(sFORMAT_2_OCTET_HEX, wManufacturerId);
      }

      return sManufacturerId;
    }

    /// <summary>
    /// Returns the device's hardware-type bytes as spaced two-digit hex, or an empty string without
    /// an interface object.
    /// </summary>
    private string GetHardwareTypeFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      string sHardwareType = string.Empty;

      IInterfaceObjectDevice ioDevice = _csDevice.GetInterfaceObjectDevice(null);

      if (ioDevice != null)
      {
        sHardwareType = CSHelper.ConvertByteArrayToString(ioDevice.HardwareType, 16, "{0:X2}", " ");
      }

      return sHardwareType;
    }

    /// <summary>
    /// Returns the serial-number bytes as spaced two-digit hex rather than as a decimal number.
    /// </summary>
    private string GetSerialNumberFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      string sSerialNumber = string.Empty;

      IInterfaceObjectDevice ioDevice = _csDevice.GetInterfaceObjectDevice(null);

      if (ioDevice != null)
      {
        sSerialNumber = CSHelper.ConvertByteArrayToString(ioDevice.SerialNumber, 16, "{0:X2}", " ");
      }

      return sSerialNumber;
    }

    /// <summary>
    /// Formats the interface object's 16-bit version with the 0x four-digit hex format.
    /// </summary>
    private string GetVersionFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      string sVersion = string.Empty;

      IInterfaceObjectDevice ioDevice = _csDevice.GetInterfaceObjectDevice(null);

      if (ioDevice != null)
      {
        UInt16 wVersion = ioDevice.Version;
        sVersion = string.Format(sFORMAT_2_OCTET_HEX, wVersion);
      }

      return sVersion;
    }

    /// <summary>
    /// Unlike the 16-bit version, the software version is a byte array and is printed as spaced hex
    /// bytes.
    /// </summary>
    private string GetSwVersionFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      string sVersion = string.Empty;

      IInterfaceObjectDevice ioDevice = _csDevice.GetInterfaceObjectDevice(null);

      if (ioDevice != null)
      {
        sVersion = CSHelper.ConvertByteArrayToString(ioDevice.SwVersion, 16, "{0:X2}", " ");
      }

      return sVersion;
    }

    /// <summary>
    /// Returns an empty array when there is no interface object, but passes on whatever BuildId
    /// holds, including null, which is why callers check for both.
    /// </summary>
    private byte[] GetBuildIdFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      byte[] ayBuildId = new byte[0];

      IInterfaceObjectDevice ioDevice = _csDevice.GetInterfaceObjectDevice(null);

      if (ioDevice != null)
      {
        ayBuildId = ioDevice.BuildId;
      }

      return ayBuildId;
    }

    /// <summary>
    /// Any non-empty build id is printed in full as spaced hex; empty or null gives an empty
    /// string.
    /// </summary>
    private string GetBuildIdAsHexFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      string sVersion = string.Empty;

      byte[] ayBuildId = GetBuildIdFromInterfaceObjectDevice(_csDevice);

      if (ayBuildId != null && ayBuildId.Length > 0)
      {
        sVersion = CSHelper.ConvertByteArrayToString(ayBuildId, 16, "{0:X2}", " ");
      }

      return sVersion;
    }

    /// <summary>
    /// Needs at least four bytes; it reads words at offsets 0 and 2 using the byte order of
    /// GetWordFromByteArray and ignores any further bytes. For example, words 3 and 12 give
    /// "3.00012".
    /// </summary>
    private string GetBuildIdAsDecimalFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      string sVersion = string.Empty;

      byte[] ayBuildId = GetBuildIdFromInterfaceObjectDevice(_csDevice);

      if (ayBuildId != null && ayBuildId.Length >= 4)
      {
        UInt16 wFirstPart = CSHelper.GetWordFromByteArray(ayBuildId, 0);
        UInt16 wSecondPart = CSHelper.GetWordFromByteArray(ayBuildId, 2);

        sVersion = string.Format(sFORMAT_BUILD_ID, wFirstPart, wSecondPart);
      }

      return sVersion;
    }

    /// <summary>
    /// Formats the interface object's 16-bit schema version with the 0x four-digit hex format.
    /// </summary>
    private string GetSchemaVersionFromInterfaceObjectDevice(ICSDevice _csDevice)
    {
      if (_csDevice == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_csDevice)));
      }

      string sVersion = string.Empty;

      IInterfaceObjectDevice ioDevice = _csDevice.GetInterfaceObjectDevice(null);

      if (ioDevice != null)
      {
        UInt16 wVersion = ioDevice.SchemaVersion;
        sVersion = string.Format(sFORMAT_2_OCTET_HEX, wVersion);
      }

      return sVersion;
    }

    /// <summary>
    /// Generic interface-object accessors: each throws on a null object and otherwise returns the
    /// requested property, formatted where needed.
    /// </summary>
    private int GetObjectIndexFromInterfaceObject(IInterfaceObject _interfaceObject)
    {
      if (_interfaceObject == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_interfaceObject)));
      }

      int iObjectIndex = _interfaceObject.ObjectIndex;

      return iObjectIndex;
    }

    private string GetObjectNameFromInterfaceObject(IInterfaceObject _interfaceObject)
    {
      if (_interfaceObject == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_interfaceObject)));
      }

      string sObjectName = _interfaceObject.ObjectName;

      return sObjectName;
    }

    private string GetVersionFromInterfaceObject(IInterfaceObject _interfaceObject)
    {
      if (_interfaceObject == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_interfaceObject)));
      }

      // Formats the interface object's 16-bit version with the same 0x four-digit hex format used
      // for device versions.
      UInt16 wVersion = _interfaceObject.Version;
      string sVersion = string.Format(sFORMAT_2_OCTET_HEX, wVersion);

      return sVersion;
    }

    /// <summary>
    /// Delegates to GetLoadStateString so load states print as the enum name plus its number.
    /// </summary>
    private string GetLoadStateFromInterfaceObject(IInterfaceObject _interfaceObject)
    {
      if (_interfaceObject == null)
      {
        throw new ArgumentNullException(string.Format(sMSG_INVALID_ARGUMENT, nameof(_interfaceObject)));
      }

      string sState = GetLoadStateString(_interfaceObject.LoadState);

      return sState;
    }

    /// <summary>
    /// Combines the enum name with its value cast to a byte and padded to at least two digits; a
    /// state with value 3 prints as "Name (03)".
    /// </summary>
    private string GetDeviceStateString(EnumDeviceState _eDeviceState)
    {
      string sDeviceState = _eDeviceState.ToString();
      byte byDeviceState = (byte)_eDeviceState;

      string sReturnValue = string.Format("{0} ({1:D2})", sDeviceState, byDeviceState);

      return sReturnValue;
    }

    private string GetLoadStateString(EnumbLoadState _eLoadState)
    {
      string sLoadState = _eLoadState.ToString();
      byte byLoadState = (byte)_eLoadState;

      string sReturnValue = string.Format("{0} ({1:D2})", sLoadState, byLoadState);

      return sReturnValue;
    }

    /// <summary>
    /// Clearing raises TextChanged, so the auto-scroll handler also runs when it is enabled.
    /// </summary>
    public void ClearMessages()
    {
      tbMessages.Clear();
    }

    /// <summary>
    /// Nothing happens when no one has subscribed.
    /// </summary>
    private void FireEventBtnCloseClick(RoutedEventArgs _eventArgs)
    {
      BtnCloseClick?.Invoke(this, _eventArgs);
    }

    /// <summary>
    /// The empty message still receives a timestamp and separator, so the blank line shows only the
    /// time.
    /// </summary>
    private void ShowDebugMsgNewLine()
    {
      ShowDebugMsg(string.Empty);
    }

    /// <summary>
    /// Formats only when arguments are passed, so a plain message containing braces is shown
    /// verbatim. When string.Format throws, the exception text is shown instead. For example, ("{0}
    /// Params", 12) prints "12 Params" after the timestamp.
    /// </summary>
    public void ShowDebugMsg(string _sFormat, params object[] _obj)
    {
      // initialise message to be shown
      string sMessage = _sFormat;

      // format string expects at least one object to format string into
      if (_obj != null && _obj.Length > 0)
      {
        try
        {
          // format message to be shown with member _obj
          sMessage = string.Format(_sFormat, _obj);
        }
        catch (Exception exception)
        {
          // return exception message if method string.Format() throws one
          sMessage = exception.Message;
        }
      }

      // prepend time stamp to messages
      sMessage = PrependTimeStamp(sMessage);
      AppendMessageToTextBox(sMessage);
    }

    /// <summary>
    /// Dispatcher.Invoke is synchronous, so a background caller waits until the text is appended.
    /// Focusable is turned off while appending and then restored, so the text box is not focusable
    /// during AppendText.
    /// </summary>
    private void AppendMessageToTextBox(string _sMessage)
    {
      if (!tbMessages.Dispatcher.CheckAccess())
      {
        // if we did not recieve access invoke this method via dispatcher
        // this is necessary if we are not on the UI thread
        tbMessages.Dispatcher.Invoke(new Action<string>(AppendMessageToTextBox), _sMessage);
        return;
      }

      // store focus stealable state
      bool fIsFocusable = tbMessages.Focusable;

      // disable focus stealable state
      tbMessages.Focusable = false;
      // append message text to text box content
      tbMessages.AppendText(_sMessage + sNEW_LINE);

      // restore focus stealable state
      tbMessages.Focusable = fIsFocusable;
    }

    /// <summary>
    /// Uses the timestamp format defined in the constants, with millisecond resolution.
    /// </summary>
    private string GetDateTimeAsTimeStampString(DateTime _dt)
    {
      return _dt.ToString(sFORMAT_TIME_STAMP);
    }

    /// <summary>
    /// Uses local time from DateTime.Now, followed by ": " and the message.
    /// </summary>
    private string PrependTimeStamp(string _sMessage)
    {
      return GetDateTimeAsTimeStampString(DateTime.Now) + sSEPARATOR_TIME_STAMP + _sMessage;
    }

    #endregion
  }
}
