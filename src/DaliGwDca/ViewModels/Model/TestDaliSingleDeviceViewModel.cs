/*
 * Drives a test panel for one DALI device through a set of gateway commands and keeps the panel's
 * bound values in step with what the device reports. The constructor first builds the controls:
 * switch on/off, a 256-entry brightness list with its set/read commands, and colour commands only
 * for a DT8 device whose subtype maps to colour temperature, RGB or RGBW. It then shows the
 * matching control group and subscribes to gateway activity and to the read commands' result
 * events. Incoming results are routed through the public setters. The int-typed colour temperature
 * and white setters mirror themselves into narrower ushort/byte values, and ActualColourValue is
 * recomputed from RGB and white on every read. Dispose removes the event subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca.Helper;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public class TestDaliSingleDeviceViewModel : TestViewModelBase, ITestDaliSingleDeviceViewModel, IDisposable
  {
    #region CONSTANTS
    private const int nDEFAULT_ACTUAL_COLOUR_TEMP = 0;
    /// <summary>
    /// Step, minimum and maximum are only exposed to the view through the ColourTemp* properties;
    /// the ActualColourTemp setter itself does not clamp to them.
    /// </summary>
    private const int nCOLOUR_TEMP_STEP_WIDTH = 50;
    private const int nCOLOUR_TEMP_MIN_VALUE = 0;
    private const int nCOLOUR_TEMP_MAX_VALUE = 10000;
    private const string sCOLOUR_TEMP_UNIT = "K";

    private const uint nDEFAULT_ACTUAL_RGB_COLOUR = 0x00FFFFFF;

    /// <summary>
    /// The default equals the maximum of 255, so Convert.ToByte in InitControlsAdditionalWhite
    /// cannot overflow.
    /// </summary>
    private const int nDEFAULT_ACTUAL_ADDITIONAL_WHITE = 255;
    private const int nADDITIONAL_WHITE_MIN_VALUE = 0;
    private const int nADDITIONAL_WHITE_MAX_VALUE = 255;
    #endregion // CONSTANTS



    #region PROPERTIES
    /// <summary>
    /// Gets 'DaliSingleDeviceName'
    /// <para>Values explanation:</para>
    /// <para>Return the 'Name' of 'IDaliSingleDevice'</para>
    /// </summary>
    public string DaliSingleDeviceName
    {
      get { return m_sDaliSingleDeviceName; }
    }

    /// <summary>
    /// Gets 'CommandSwitchDaliSingleDeviceOn'
    /// </summary>
    public ICommand CommandSwitchDaliSingleDeviceOn
    {
      get { return m_cmdSwitchDaliSingleDeviceOn; }
    }

    /// <summary>
    /// Gets 'CommandSwitchDaliSingleDeviceOff'
    /// </summary>
    public ICommand CommandSwitchDaliSingleDeviceOff
    {
      get { return m_cmdSwitchDaliSingleDeviceOff; }
    }

    /// <summary>
    /// Gets/Sets 'SelectionOfBrightnessValuesIsEnabled'
    /// </summary>
    public bool SelectionOfBrightnessValuesIsEnabled
    {
      get
      {
        return m_fSelectionOfBrightnessValuesIsEnabled;
      }
      set
      {
        if (m_fSelectionOfBrightnessValuesIsEnabled != value)
        {
          m_fSelectionOfBrightnessValuesIsEnabled = value;
          RaisePropertyChanged("SelectionOfBrightnessValuesIsEnabled");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'ItemsBrightnessValues'
    /// </summary>
    public ObservableCollection<IComboBoxImageItemObject> ItemsBrightnessValues
    {
      get { return m_colItemsBrightnessValues; }
      // Assigning a new collection raises no PropertyChanged, so a bound view keeps showing the
      // old instance.
      set { m_colItemsBrightnessValues = value; }
    }

    /// <summary>
    /// Gets/Sets 'ActualBrightnessValue'
    /// </summary>
    public byte ActualBrightnessValue
    {
      get
      {
        return m_bActualBrightnessValue;
      }
      set
      {
        if (m_bActualBrightnessValue != value)
        {
          m_bActualBrightnessValue = value;

          RaisePropertyChanged("ActualBrightnessValue");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'SelectedBrightnessValueItem'
    /// </summary>
    public IComboBoxImageItemObject SelectedBrightnessValueItem
    {
      get
      {
        return m_selectedBrightnessValueItem;
      }
      set
      {
        // The comparison is by reference. UpdateActualBrightnessValue reads value.Content, so the
        // value must not be null, and ActualBrightnessValue is notified before
        // SelectedBrightnessValueItem.
        if (m_selectedBrightnessValueItem != value)
        {
          m_selectedBrightnessValueItem = value;

          UpdateActualBrightnessValue(value);

          RaisePropertyChanged("SelectedBrightnessValueItem");
        }
      }
    }

    /// <summary>
    /// Gets 'CommandSetDaliSingleDeviceBrightness'
    /// </summary>
    public ICommand CommandSetDaliSingleDeviceBrightness
    {
      get { return m_cmdSetDaliSingleDeviceBrightness; }
    }

    /// <summary>
    /// Gets 'CommandReadDaliSingleDeviceBrightness'
    /// </summary>
    public ICommand CommandReadDaliSingleDeviceBrightness
    {
      get { return m_cmdReadDaliSingleDeviceBrightness; }
    }

    /// <summary>
    /// Gets/Sets 'IsVisibleColourTemp'
    /// </summary>
    public bool IsVisibleColourTemp
    {
      get
      {
        return m_fIsVisibleColourTemp;
      }
      set
      {
        if (m_fIsVisibleColourTemp != value)
        {
          m_fIsVisibleColourTemp = value;
          RaisePropertyChanged("IsVisibleColourTemp");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'ActualColourTemp'
    /// </summary>
    public int ActualColourTemp
    {
      get
      {
        return m_nActualColourTemp;
      }
      set
      {
        if (m_nActualColourTemp != value)
        {
          m_nActualColourTemp = value;

          // Every accepted change is also written to ActualColourTempValue through a ushort cast;
          // for example, 2700 becomes 2700. The 0–10000 range of the constants fits in a ushort.
          UpdateActualColourTempValue(value);

          RaisePropertyChanged("ActualColourTemp");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'ActualColourTempValue'
    /// </summary>
    public ushort ActualColourTempValue
    {
      get
      {
        return m_wActualColourTempValue;
      }
      set
      {
        if (m_wActualColourTempValue != value)
        {
          m_wActualColourTempValue = value;
          RaisePropertyChanged("ActualColourTempValue");
        }
      }
    }

    /// <summary>
    /// Gets 'ColourTempStepWidth'
    /// </summary>
    public int ColourTempStepWidth
    {
      get { return nCOLOUR_TEMP_STEP_WIDTH; }
    }

    /// <summary>
    /// Gets 'ColourTempMinValue'
    /// </summary>
    public int ColourTempMinValue
    {
      get { return nCOLOUR_TEMP_MIN_VALUE; }
    }

    /// <summary>
    /// Gets 'ColourTempMaxValue'
    /// </summary>
    public int ColourTempMaxValue
    {
      get { return nCOLOUR_TEMP_MAX_VALUE; }
    }

    /// <summary>
    /// Gets 'ColourTempUnit'
    /// </summary>
    public string ColourTempUnit
    {
      get { return sCOLOUR_TEMP_UNIT; }
    }

    /// <summary>
    /// Gets/Sets 'IsValidColourTemp'
    /// </summary>
    public bool IsValidColourTemp
    {
      get
      {
        return m_fIsValidColourTemp;
      }
      set
      {
        if (m_fIsValidColourTemp != value)
        {
          m_fIsValidColourTemp = value;
          RaisePropertyChanged("IsValidColourTemp");
        }
      }
    }

    /// <summary>
    /// Gets 'CommandSetDaliSingleDeviceColourTemp'
    /// </summary>
    public ICommand CommandSetDaliSingleDeviceColourTemp
    {
      get { return m_cmdSetDaliSingleDeviceColourTemp; }
    }

    /// <summary>
    /// Gets 'CommandReadDaliSingleDeviceColourTemp'
    /// </summary>
    public ICommand CommandReadDaliSingleDeviceColourTemp
    {
      get { return m_cmdReadDaliSingleDeviceColourTemp; }
    }

    /// <summary>
    /// Gets 'IsValidColour'
    /// </summary>
    public bool IsValidColour
    {
      // Both validity setters also raise IsValidColour, so this derived flag refreshes whenever
      // either of its inputs changes.
      get { return m_fIsValidRgbColour && m_fIsValidAdditionalWhite; }
    }

    /// <summary>
    /// Gets 'ActualColourValue'
    /// <para>Values explanation:</para>
    /// <para>Merge 'ActualRgbColour' with 'ActualAdditionalWhiteValue' to 'ActualColourValue'</para>
    /// </summary>
    public uint ActualColourValue
    {
      get
      {
        // The value is recomputed from the RGB and white fields on every read rather than stored,
        // which is why the setters of both inputs raise ActualColourValue.
        return CombineRgbColourAndAdditionalWhite(m_nActualRgbColour, m_bActualAdditionalWhiteValue);
      }
    }

    /// <summary>
    /// Gets 'CommandSetDaliSingleDeviceColour'
    /// </summary>
    public ICommand CommandSetDaliSingleDeviceColour
    {
      get { return m_cmdSetDaliSingleDeviceColour; }
    }

    /// <summary>
    /// Gets 'CommandReadDaliSingleDeviceColour'
    /// </summary>
    public ICommand CommandReadDaliSingleDeviceColour
    {
      get { return m_cmdReadDaliSingleDeviceColour; }
    }

    /// <summary>
    /// Gets/Sets 'IsVisibleRgbColour'
    /// </summary>
    public bool IsVisibleRgbColour
    {
      get
      {
        return m_fIsVisibleRgbColour;
      }
      set
      {
        if (m_fIsVisibleRgbColour != value)
        {
          m_fIsVisibleRgbColour = value;
          RaisePropertyChanged("IsVisibleRgbColour");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'ActualRgbColour'
    /// </summary>
    public uint ActualRgbColour
    {
      get
      {
        return m_nActualRgbColour;
      }
      set
      {
        if (m_nActualRgbColour != value)
        {
          m_nActualRgbColour = value;

          RaisePropertyChanged("ActualRgbColour");
          // ActualColourValue depends on this field, so bindings to the merged value must be told
          // as well.
          RaisePropertyChanged("ActualColourValue");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'IsValidRgbColour'
    /// </summary>
    public bool IsValidRgbColour
    {
      get
      {
        return m_fIsValidRgbColour;
      }
      set
      {
        if (m_fIsValidRgbColour != value)
        {
          m_fIsValidRgbColour = value;

          RaisePropertyChanged("IsValidRgbColour");
          // IsValidColour is derived from this flag and the white flag, so it is re-announced
          // here.
          RaisePropertyChanged("IsValidColour");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'IsVisibleAdditionalWhite'
    /// </summary>
    public bool IsVisibleAdditionalWhite
    {
      get
      {
        return m_fIsVisibleAdditionalWhite;
      }
      set
      {
        if (m_fIsVisibleAdditionalWhite != value)
        {
          m_fIsVisibleAdditionalWhite = value;
          RaisePropertyChanged("IsVisibleAdditionalWhite");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'ActualAdditionalWhite'
    /// </summary>
    public int ActualAdditionalWhite
    {
      get
      {
        return m_nActualAdditionalWhite;
      }
      set
      {
        if (m_nActualAdditionalWhite != value)
        {
          m_nActualAdditionalWhite = value;

          // The int value is mirrored into the byte ActualAdditionalWhiteValue, whose setter in
          // turn refreshes ActualColourValue.
          UpdateActualAdditionalWhiteValue(value);

          RaisePropertyChanged("ActualAdditionalWhite");
        }
      }
    }

    /// <summary>
    /// Gets/Sets 'ActualAdditionalWhiteValue'
    /// </summary>
    public byte ActualAdditionalWhiteValue
    {
      get
      {
        return m_bActualAdditionalWhiteValue;
      }
      set
      {
        if (m_bActualAdditionalWhiteValue != value)
        {
          m_bActualAdditionalWhiteValue = value;

          RaisePropertyChanged("ActualAdditionalWhiteValue");
          // This is the second input of the merged colour, alongside ActualRgbColour.
          RaisePropertyChanged("ActualColourValue");
        }
      }
    }

    /// <summary>
    /// Gets 'AdditionalWhiteMinValue'
    /// </summary>
    public int AdditionalWhiteMinValue
    {
      get { return nADDITIONAL_WHITE_MIN_VALUE; }
    }

    /// <summary>
    /// Gets 'AdditionalWhiteMaxValue'
    /// </summary>
    public int AdditionalWhiteMaxValue
    {
      get { return nADDITIONAL_WHITE_MAX_VALUE; }
    }

    /// <summary>
    /// Gets/Sets 'IsValidAdditionalWhite'
    /// </summary>
    public bool IsValidAdditionalWhite
    {
      get
      {
        return m_fIsValidAdditionalWhite;
      }
      set
      {
        if (m_fIsValidAdditionalWhite != value)
        {
          m_fIsValidAdditionalWhite = value;

          RaisePropertyChanged("IsValidAdditionalWhite");
          RaisePropertyChanged("IsValidColour");
        }
      }
    }
    #endregion // PROPERTIES



    #region MEMBER VARIABLES
    /// <summary>
    /// Disposed (explizit aufgerufene Ressourcenfreigabe)
    /// </summary>
    private bool m_fDisposed;

    private IDaliSingleDevice m_daliSingleDevice;

    private string m_sDaliSingleDeviceName;

    private ICommand m_cmdSwitchDaliSingleDeviceOn;
    private ICommand m_cmdSwitchDaliSingleDeviceOff;

    private bool m_fSelectionOfBrightnessValuesIsEnabled;
    private ObservableCollection<IComboBoxImageItemObject> m_colItemsBrightnessValues;
    private IComboBoxImageItemObject m_selectedBrightnessValueItem;
    private byte m_bActualBrightnessValue;
    public ICommand m_cmdSetDaliSingleDeviceBrightness;
    public ICommand m_cmdReadDaliSingleDeviceBrightness;

    /// <summary>
    /// This is computed once at type initialisation from the two default constants by the same
    /// merge that ActualColourValue uses.
    /// </summary>
    private static readonly uint nDEFAULT_ACTUAL_COLOUR_VALUE = CombineRgbColourAndAdditionalWhite(nDEFAULT_ACTUAL_RGB_COLOUR, nDEFAULT_ACTUAL_ADDITIONAL_WHITE);

    private bool m_fIsVisibleColourTemp;
    private int m_nActualColourTemp;
    private ushort m_wActualColourTempValue;
    private bool m_fIsValidColourTemp;
    public ICommand m_cmdSetDaliSingleDeviceColourTemp;
    public ICommand m_cmdReadDaliSingleDeviceColourTemp;

    private uint m_nActualColourValue;

    private bool m_fIsVisibleRgbColour;
    private uint m_nActualRgbColour;
    private bool m_fIsValidRgbColour;
    public ICommand m_cmdSetDaliSingleDeviceColour;
    public ICommand m_cmdReadDaliSingleDeviceColour;

    private bool m_fIsVisibleAdditionalWhite;
    private int m_nActualAdditionalWhite;
    private byte m_bActualAdditionalWhiteValue;
    private bool m_fIsValidAdditionalWhite;
    #endregion // MEMBER VARIABLES



    #region CONSTRUCTOR/DESTRUCTOR
    /// <summary>
    /// Initializes a new instance of the <see cref="TestDaliSingleDeviceViewModel"/> class.
    /// </summary>
    /// <param name="_log">The <see cref="ILogger"/>.</param>
    /// <param name="_gatewayFunctions">The <see cref="IGatewayFunctions"/>.</param>
    /// <param name="_eDaliSystem">The <see cref="EnumDaliSystem"/>.</param>
    /// <param name="_daliSingleDevice">The <see cref="IDaliSingleDevice"/>.</param>
    public TestDaliSingleDeviceViewModel(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice) : base(_log, _gatewayFunctions, _eDaliSystem)
    {
      // The base constructor has already rejected a null logger or gateway; this covers the
      // remaining argument.
      if (_daliSingleDevice == null)
        throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSingleDevice"));

      this.m_fDisposed = false;

      this.m_daliSingleDevice = _daliSingleDevice;

      // The name is read once here, so a later change on the device object is not reflected in
      // DaliSingleDeviceName.
      this.m_sDaliSingleDeviceName = _daliSingleDevice.Name;

      // InitControls must run before RegisterEventHandler, because registration casts and
      // subscribes to the brightness read command that InitControlsBrightness creates.
      InitControls();

      RegisterEventHandler();
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      // A second Dispose call returns here, so handlers are removed only once.
      if (this.m_fDisposed) return;

      Dispose(_fDisposing: true);
    }

    /// <summary>
    /// Disposes the specified <paramref name="_fDisposing"/>.
    /// </summary>
    /// <param name="_fDisposing">If set to <c>true</c> [fDisposing].</param>
    protected void Dispose(bool _fDisposing)
    {
      if (this.m_fDisposed) return;

      // Event handlers are detached only on the explicit dispose path.
      if (_fDisposing)
      {
        UnregisterEventHandler();
      }

      this.m_fDisposed = true;
    }
    #endregion // CONSTRUCTOR/DESTRUCTOR



    #region METHODS
    /// <summary>
    /// Combines the RGB colour and additional white.
    /// </summary>
    /// <param name="_nRgbColour">Color of the RGB.</param>
    /// <param name="_bAdditionalWhiteValue">The additional white value.</param>
    /// <returns></returns>
    private static uint CombineRgbColourAndAdditionalWhite(uint _nRgbColour, byte _bAdditionalWhiteValue)
    {
      // Packing is delegated to RgbwColour. The method is static so the static default-value field
      // can use it.
      RgbwColour colour = new RgbwColour(_nRgbColour, _bAdditionalWhiteValue);
      return colour.RgbwColourValue;
    }

    /// <summary>
    /// Initializes the collection of brightness items.
    /// </summary>
    /// <param name="_colItemsBrightnessValues">The collection of brightness items.</param>
    private void InitCollectionOfBrightnessItems(ref ObservableCollection<IComboBoxImageItemObject> _colItemsBrightnessValues)
    {
      // Because the parameter is passed by ref, the new collection is written straight into the
      // caller's field, which is m_colItemsBrightnessValues.
      _colItemsBrightnessValues = new ObservableCollection<IComboBoxImageItemObject>();

      ImageSource imageObject = HelperViews.GetImageForSelectedElement();
      double dValuePercentBrightness = 0.00;
      // The loop builds 256 items with contents 0–255. The label grows by 100/255 per step: 0
      // shows "0.0 %", 1 shows "0.4 %", 128 shows "50.2 %" and 255 shows "100.0 %".
      for (int nValue = 0; nValue <= byte.MaxValue; nValue++)
      {
        string sDisplayedValue = string.Format("{0:F1} %", dValuePercentBrightness);
        byte bValue = Convert.ToByte(nValue);
        IComboBoxImageItemObject itemImage = new ComboBoxImageItemObject(-1, imageObject, null,
                                                                               sDisplayedValue, bValue);
        _colItemsBrightnessValues.Add(itemImage);

        dValuePercentBrightness += 100.0 / 255.0;
      }
    }

    /// <summary>
    /// Initializes the controls.
    /// </summary>
    private void InitControls()
    {
      // Colour initialisation returns the detected colour type, which the visibility step then
      // uses, so the two calls must keep this order.
      InitControlsSwitch();

      InitControlsBrightness();

      EnumDaliColourType? daliColourType = InitControlsColour();

      InitVisibilityOfControls(daliColourType);
    }

    private void InitControlsAdditionalWhite()
    {
      // Fields are set directly, so no notifications fire during construction; visibility is
      // decided later in InitVisibilityOfControls.
      this.m_fIsVisibleAdditionalWhite = false;
      this.m_nActualAdditionalWhite = nDEFAULT_ACTUAL_ADDITIONAL_WHITE;
      this.m_bActualAdditionalWhiteValue = Convert.ToByte(this.m_nActualAdditionalWhite);
      this.m_fIsValidAdditionalWhite = true;
    }

    private void InitControlsBrightness()
    {
      this.m_fSelectionOfBrightnessValuesIsEnabled = true;

      InitCollectionOfBrightnessItems(ref this.m_colItemsBrightnessValues);

      // The last entry is preselected, so the panel starts at brightness 255, shown as "100.0 %".
      int nIndexOfSelectedElement = (this.m_colItemsBrightnessValues.Count - 1);
      this.SelectedBrightnessValueItem = (m_colItemsBrightnessValues.Count > nIndexOfSelectedElement ? this.m_colItemsBrightnessValues.ElementAt(nIndexOfSelectedElement) : null);

      if (this.SelectedBrightnessValueItem != null)
      {
        UpdateActualBrightnessValue(_item: this.SelectedBrightnessValueItem);
      }


      // Both brightness commands are always created, which is why RegisterEventHandler uses the
      // brightness read command without a null check.
      this.m_cmdSetDaliSingleDeviceBrightness = new CallSetDaliSingleDeviceBrightnessCommand(this.GatewayFunctions, DaliSystem, this.m_daliSingleDevice);
      this.m_cmdReadDaliSingleDeviceBrightness = new CallReadDaliSingleDeviceBrightnessCommand(this.GatewayFunctions, DaliSystem, this.m_daliSingleDevice);
    }

    private EnumDaliColourType? InitControlsColour()
    {
      // A non-DT8 device yields null, so no colour commands are created and their fields stay
      // null.
      EnumDaliColourType? daliColourType = GetDaliColourTypeFromDaliSingleDevice(this.m_daliSingleDevice);
      if (daliColourType != null)
      {
        EnumDaliColourType daliColType = daliColourType.Value;
        switch (daliColType)
        {
          // An xy-coordinate device gets no colour controls or commands.
          case EnumDaliColourType.XyCoordinates:
            break;
          case EnumDaliColourType.ColourTemperature:
            InitControlsColourTemp();
            break;
          case EnumDaliColourType.Rgb:
            InitControlsRgbAndRgbwColour(EnumColourType.Rgb);
            break;
          case EnumDaliColourType.Rgbw:
            InitControlsRgbAndRgbwColour(EnumColourType.Rgbw);
            break;
          default:
            // Any other enum value aborts construction with InvalidEnumArgumentException.
            throw new InvalidEnumArgumentException("enDaliColourType", (int)daliColType, typeof(EnumDaliColourType));
        }
      }

      return daliColourType;
    }

    private void InitControlsColourTemp()
    {
      this.m_fIsVisibleColourTemp = false;

      this.m_nActualColourTemp = nDEFAULT_ACTUAL_COLOUR_TEMP;

      // The default temperature is 0, so the ushort mirror also starts at 0.
      this.m_wActualColourTempValue = Convert.ToUInt16(this.m_nActualColourTemp);
      this.m_fIsValidColourTemp = true;


      this.m_cmdSetDaliSingleDeviceColourTemp = new CallSetDaliSingleDeviceColourTempCommand(this.GatewayFunctions, DaliSystem, this.m_daliSingleDevice);
      this.m_cmdReadDaliSingleDeviceColourTemp = new CallReadDaliSingleDeviceColourTempCommand(this.GatewayFunctions, DaliSystem, this.m_daliSingleDevice);
    }

    /// <summary>
    /// RGB and RGBW share the same initialisation and differ only in the colour type given to the
    /// commands. The white fields are set up for both, but only RGBW shows them.
    /// </summary>
    private void InitControlsRgbAndRgbwColour(EnumColourType _eColourType)
    {
      // This seeds the stored colour with the precomputed default merge of the RGB and white
      // constants.
      this.m_nActualColourValue = nDEFAULT_ACTUAL_COLOUR_VALUE;


      this.m_cmdSetDaliSingleDeviceColour = new CallSetDaliSingleDeviceColourCommand(this.GatewayFunctions, DaliSystem, this.m_daliSingleDevice, _eColourType);
      this.m_cmdReadDaliSingleDeviceColour = new CallReadDaliSingleDeviceColourCommand(this.GatewayFunctions, DaliSystem, this.m_daliSingleDevice, _eColourType);

      InitControlsRgbColour();
      InitControlsAdditionalWhite();
    }

    private void InitControlsRgbColour()
    {
      this.m_fIsVisibleRgbColour = false;
      this.m_nActualRgbColour = nDEFAULT_ACTUAL_RGB_COLOUR;
      this.m_fIsValidRgbColour = true;
    }

    private void InitControlsSwitch()
    {
      this.m_cmdSwitchDaliSingleDeviceOn = new CallSwitchDaliSingleDeviceCommand(this.GatewayFunctions, DaliSystem, this.m_daliSingleDevice, EnumSwitch.On);
      this.m_cmdSwitchDaliSingleDeviceOff = new CallSwitchDaliSingleDeviceCommand(this.GatewayFunctions, DaliSystem, this.m_daliSingleDevice, EnumSwitch.Off);
    }

    private void InitVisibilityOfControls(EnumDaliColourType? _enDaliColourType)
    {
      // Everything is hidden first, so each case below only needs to switch its own group on.
      // These calls go through property setters and therefore raise notifications.
      HideAllColourControlGearControls();

      if (_enDaliColourType != null)
      {
        EnumDaliColourType enDaliColType = _enDaliColourType.Value;
        switch (enDaliColType)
        {
          case EnumDaliColourType.XyCoordinates:
            break;
          case EnumDaliColourType.ColourTemperature:
            ShowTunableWhiteControls();
            break;
          case EnumDaliColourType.Rgb:
            ShowRgbColourControls();
            break;
          case EnumDaliColourType.Rgbw:
            ShowRgbwColourControls();
            break;
          default:
            throw new InvalidEnumArgumentException("_enDaliColourType", (int)enDaliColType, typeof(EnumDaliColourType));
        }
      }
    }

    /// <summary>
    /// Unsubscribing first means a repeated registration does not attach the handlers twice;
    /// removing a handler that is not attached has no effect.
    /// </summary>
    private void RegisterEventHandler()
    {
      UnregisterEventHandler();

      this.m_gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;

      (this.m_cmdReadDaliSingleDeviceBrightness as CallReadDaliSingleDeviceBrightnessCommand).DaliSingleDeviceBrightnessReceived += this.OnTestDaliSingleDeviceViewModel_DaliSingleDeviceBrightnessReceived;
      // The colour read command exists only for RGB or RGBW devices, so it is null-checked before
      // subscribing.
      if (this.m_cmdReadDaliSingleDeviceColour != null)
      {
        (this.m_cmdReadDaliSingleDeviceColour as CallReadDaliSingleDeviceColourCommand).DaliSingleDeviceColourReceived += this.OnTestDaliSingleDeviceViewModel_DaliSingleDeviceColourReceived;
      }
      // The colour temperature read command exists only for colour-temperature devices.
      if (this.m_cmdReadDaliSingleDeviceColourTemp != null)
      {
        (this.m_cmdReadDaliSingleDeviceColourTemp as CallReadDaliSingleDeviceColourTempCommand).DaliSingleDeviceColourTempReceived += this.OnTestDaliSingleDeviceViewModel_DaliSingleDeviceColourTempReceived;
      }
    }

    private void UnregisterEventHandler()
    {
      // Unregistering mirrors the subscriptions in RegisterEventHandler, with the same null
      // checks.
      this.m_gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;

      (this.m_cmdReadDaliSingleDeviceBrightness as CallReadDaliSingleDeviceBrightnessCommand).DaliSingleDeviceBrightnessReceived -= this.OnTestDaliSingleDeviceViewModel_DaliSingleDeviceBrightnessReceived;
      if (this.m_cmdReadDaliSingleDeviceColour != null)
      {
        (this.m_cmdReadDaliSingleDeviceColour as CallReadDaliSingleDeviceColourCommand).DaliSingleDeviceColourReceived -= this.OnTestDaliSingleDeviceViewModel_DaliSingleDeviceColourReceived;
      }
      if (this.m_cmdReadDaliSingleDeviceColourTemp != null)
      {
        (this.m_cmdReadDaliSingleDeviceColourTemp as CallReadDaliSingleDeviceColourTempCommand).DaliSingleDeviceColourTempReceived -= this.OnTestDaliSingleDeviceViewModel_DaliSingleDeviceColourTempReceived;
      }
    }

    private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, Events.FunctionCallIsActiveChangedEventArgs e)
    {
      // When a gateway call finishes, WPF is asked to re-query CanExecute on all commands, so
      // their buttons can update their enabled state.
      if (e.IsActive == false)
      {
        CommandManager.InvalidateRequerySuggested();
      }
    }

    private void OnTestDaliSingleDeviceViewModel_DaliSingleDeviceBrightnessReceived(object sender, Events.DaliSingleDeviceBrightnessReceivedEventArgs e)
    {
      byte bBrightness = e.Brightness;

      // A received brightness is reflected in the view by selecting the matching list item, not by
      // setting ActualBrightnessValue directly.
      SetSelectedBrightnessValueItemFromBrightnessValue(_bBrightness: bBrightness);
    }

    private void OnTestDaliSingleDeviceViewModel_DaliSingleDeviceColourReceived(object sender, Events.DaliSingleDeviceColourReceivedEventArgs e)
    {
      // The received value is split into its RGB part and its white byte. Each part goes through
      // the public setters, so ActualColourValue is announced for each change.
      RgbwColour rgbw = new RgbwColour(e.Colour);
      uint nRgbColour = rgbw.RgbColourValue;
      byte bWhite = rgbw.W;

      SetActualRgbColourFromRgbColourValue(_nRgbColour: nRgbColour);
      SetActualAdditionalWhiteFromWhiteValue(_bWhite: bWhite);
    }

    private void OnTestDaliSingleDeviceViewModel_DaliSingleDeviceColourTempReceived(object sender, Events.DaliSingleDeviceColourTempReceivedEventArgs e)
    {
      ushort wColourTemp = e.ColourTemp;

      // This goes through ActualColourTemp, which also updates the ushort mirror and raises
      // notifications.
      SetActualColourTempFromColourTempValue(_wColourTemp: wColourTemp);
    }

    /// <summary>
    /// Gets the type of the DALI colour from DALI single device.
    /// </summary>
    /// <param name="_daliSingleDevice">The <see cref="IDaliSingleDevice"/>.</param>
    /// <returns></returns>
    private EnumDaliColourType? GetDaliColourTypeFromDaliSingleDevice(IDaliSingleDevice _daliSingleDevice)
    {
      EnumDaliColourType? enDaliColourType = null;

      // Only DT8 colour control gear carries a colour type; its subtype is mapped to the enum, and
      // every other device type returns null.
      if (_daliSingleDevice.DaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear)
      {
        enDaliColourType = DaliHelper.ToEnumDaliColourType(_daliSingleDevice.DaliSubType);
      }

      return enDaliColourType;
    }

    private void HideAllColourControlGearControls()
    {
      HideRgbwColourControls();
      HideTunableWhiteControls();
    }

    private void HideRgbwColourControls()
    {
      HideRgbColourControls();
      HideAdditionalWhiteControls();
    }

    private void ShowRgbwColourControls()
    {
      ShowRgbColourControls();
      ShowAdditionalWhiteControls();
    }

    private void HideRgbColourControls()
    {
      SetIsVisibleOfRgbColourControls(_fIsVisible: false);
    }

    private void ShowRgbColourControls()
    {
      SetIsVisibleOfRgbColourControls(_fIsVisible: true);
    }

    private void SetIsVisibleOfRgbColourControls(bool _fIsVisible)
    {
      this.IsVisibleRgbColour = _fIsVisible;
    }

    private void HideAdditionalWhiteControls()
    {
      SetIsVisibleOfAdditionalWhiteControls(_fIsVisible: false);
    }

    private void ShowAdditionalWhiteControls()
    {
      SetIsVisibleOfAdditionalWhiteControls(_fIsVisible: true);
    }

    private void SetIsVisibleOfAdditionalWhiteControls(bool _fIsVisible)
    {
      this.IsVisibleAdditionalWhite = _fIsVisible;
    }

    private void HideTunableWhiteControls()
    {
      SetIsVisibleOfTunableWhiteControls(_fIsVisible: false);
    }

    private void ShowTunableWhiteControls()
    {
      SetIsVisibleOfTunableWhiteControls(_fIsVisible: true);
    }

    private void SetIsVisibleOfTunableWhiteControls(bool _fIsVisible)
    {
      IsVisibleColourTemp = _fIsVisible;
    }

    private void SetActualAdditionalWhiteFromWhiteValue(byte _bWhite)
    {
      this.ActualAdditionalWhite = Convert.ToInt32(_bWhite);
    }

    private void SetActualRgbColourFromRgbColourValue(uint _nRgbColour)
    {
      this.ActualRgbColour = _nRgbColour;


    }

    private void SetActualColourTempFromColourTempValue(UInt16 _wColourTemp)
    {
      this.ActualColourTemp = Convert.ToInt32(_wColourTemp);
    }

    private void SetSelectedBrightnessValueItemFromBrightnessValue(byte _bBrightness)
    {
      // This is a linear search over the 256 items. Because the list covers every byte value, a
      // reported brightness such as 128 finds the item at index 128. The cast requires each item's
      // Content to hold a boxed byte.
      foreach (IComboBoxImageItemObject item in this.m_colItemsBrightnessValues)
      {
        byte bBrightnessFromItem = (byte)item.Content;
        if (bBrightnessFromItem == _bBrightness)
        {
          // Selection goes through the property setter, which also updates ActualBrightnessValue
          // and raises both notifications.
          this.SelectedBrightnessValueItem = item;
          break;
        }
      }
    }

    private void UpdateActualAdditionalWhiteValue(int _nWhite)
    {
      // The cast keeps the white value as a byte; the exposed range of 0–255 maps one to one.
      this.ActualAdditionalWhiteValue = (byte)_nWhite;
    }

    private void UpdateActualBrightnessValue(IComboBoxImageItemObject _item)
    {
      // Content is unboxed straight to byte, so it must hold a boxed byte.
      this.ActualBrightnessValue = (byte)_item.Content;
    }

    private void UpdateActualColourTempValue(int _nActualColourTemp)
    {
      // The ushort cast mirrors the int temperature; for example, 6500 becomes 6500.
      this.ActualColourTempValue = (ushort)_nActualColourTemp;
    }
    #endregion // METHODS
  }
}
