/*
 * Drives a test view for one physical DALI device. It exposes bindable state and commands to
 * switch the device, to set or read its brightness, to read its status flags and, for DT8 colour
 * control gear, to set or read colour temperature or RGB/RGBW colour. The constructor builds the
 * commands from the gateway functions, the DALI system and the device, uses the device's DT8
 * sub-information to decide which colour controls exist, and then subscribes to the read commands'
 * result events. Each received result is written back through the bindable properties, whose
 * setters also announce the combined parameter objects derived from them. Visibility flags and
 * nullable colour commands let one view model serve plain, tunable-white, RGB and RGBW devices,
 * and Dispose detaches the handlers again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    /// <summary>
    /// Most setters store a value only when it differs from the current one and then raise
    /// PropertyChanged, so assigning the same value twice notifies only once. The Init methods
    /// mostly write fields directly, which sets defaults without raising notifications.
    /// </summary>
    public class TestDaliRealDeviceViewModel : TestViewModelBase, ITestDaliRealDeviceViewModel
    {
        /// <summary>
        /// Packs the default RGB colour and the default additional white into one value through
        /// RgbwColour. It reads only compile-time constants, so its position above the constants
        /// region does not affect its value.
        /// </summary>
        private static readonly uint nDEFAULT_ACTUAL_COLOUR_VALUE = CombineRgbColourAndAdditionalWhite(nDEFAULT_ACTUAL_RGB_COLOUR, nDEFAULT_ACTUAL_ADDITIONAL_WHITE);
        /// <summary>
        /// Empty text, which is also what GetDeviceStateTextFromState returns for a state flagged
        /// as not valid.
        /// </summary>
        private static readonly String sDEFAULT_DEVICE_STATE_TEXT = String.Empty;

        #region Constants

        private const int nDEFAULT_ACTUAL_COLOUR_TEMP = 0;
        /// <summary>
        /// Step width and limits for the colour temperature input, exposed through
        /// ColourTempStepWidth, ColourTempMinValue and ColourTempMaxValue. The maximum of 10000
        /// fits the UInt16 that UpdateActualColourTempValue casts to.
        /// </summary>
        private const int nCOLOUR_TEMP_STEP_WIDTH = 50;
        private const int nCOLOUR_TEMP_MIN_VALUE = 0;
        private const int nCOLOUR_TEMP_MAX_VALUE = 10000;
        private const string sCOLOUR_TEMP_UNIT = "K";

        /// <summary>
        /// Each of the three colour channels is 0xFE (254), the same as the additional white
        /// default and maximum.
        /// </summary>
        private const UInt32 nDEFAULT_ACTUAL_RGB_COLOUR = 0x00FEFEFEu;
        private const int nDEFAULT_ACTUAL_ADDITIONAL_WHITE = 254;
        /// <summary>
        /// Range 0..254 for the white input, exposed by AdditionalWhiteMinValue and
        /// AdditionalWhiteMaxValue. Values in this range survive the byte cast in
        /// UpdateActualAdditionalWhiteValue unchanged.
        /// </summary>
        private const int nADDITIONAL_WHITE_MIN_VALUE = 0;
        private const int nADDITIONAL_WHITE_MAX_VALUE = 254;

        private const Byte bDEFAULT_ACTUAL_DEVICE_STATE_VALUE = 0x00;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Set by Dispose(Boolean) so that a second Dispose call returns at once and does not
        /// unregister again.
        /// </summary>
        private Boolean m_fDisposed;
        /// <summary>
        /// Assigned once in the constructor and passed to every command this class creates.
        /// </summary>
        private IDaliRealDevice m_daliRealDevice;
        private String m_sDaliRealDeviceName;
        private ICommand m_cmdSwitchDaliDeviceOn;
        private ICommand m_cmdSwitchDaliDeviceOff;

        private Boolean m_fSelectionOfBrightnessValuesIsEnabled;
        /// <summary>
        /// Filled by InitCollectionOfLightOutputItems. Readers cast each item's Content to Byte, so
        /// the Content of every item must hold a boxed Byte arc power level.
        /// </summary>
        private ObservableCollection<IComboBoxImageItemObject> m_colItemsBrightnessValues;
        private IComboBoxImageItemObject m_selectedBrightnessValueItem;
        /// <summary>
        /// Arc power level of the selected item. It feeds both combined command parameter objects.
        /// </summary>
        private Byte m_bActualBrightnessValue;
        /// <summary>
        /// Both brightness commands are created for every device. The read command raises
        /// EvgBrightnessReceived, which RegisterEventHandler subscribes to.
        /// </summary>
        public ICommand m_cmdSetDaliDeviceBrightness;
        public ICommand m_cmdReadDaliDeviceBrightness;

        private Boolean m_fIsVisibleColourTemp;
        /// <summary>
        /// The Int32 input bound to the UI. The ActualColourTemp setter keeps the UInt16 value
        /// below it in step.
        /// </summary>
        private Int32 m_nActualColourTemp;
        private UInt16 m_wActualColourTempValue;
        private Boolean m_fIsValidColourTemp;
        /// <summary>
        /// Stays null unless the device reports the colour temperature type, so
        /// RegisterEventHandler checks for null before subscribing.
        /// </summary>
        public ICommand m_cmdSetDaliDeviceColourTempAndBrightness;
        public ICommand m_cmdReadDaliDeviceColourTemp;

        /// <summary>
        /// Assigned the combined default for RGB and RGBW devices. ActualColourValue computes its
        /// result from m_nActualRgbColour and m_bActualAdditionalWhiteValue rather than from this
        /// field.
        /// </summary>
        private UInt32 m_nActualColourValue;
        private Boolean m_fIsVisibleRgbColour;
        private UInt32 m_nActualRgbColour;
        private Boolean m_fIsValidRgbColour;
        /// <summary>
        /// Stays null unless the device reports RGB or RGBW.
        /// </summary>
        public ICommand m_cmdSetDaliDeviceColourAndBrightness;
        public ICommand m_cmdReadDaliDeviceColour;

        private Boolean m_fIsVisibleAdditionalWhite;
        /// <summary>
        /// Int32 white input bound to the UI. Its setter derives the byte below it.
        /// </summary>
        private Int32 m_nActualAdditionalWhite;
        private Byte m_bActualAdditionalWhiteValue;
        private Boolean m_fIsValidAdditionalWhite;

        /// <summary>
        /// Status flags of the last state reply, reduced to a byte by SetActualDeviceStateValue.
        /// </summary>
        private Byte m_bActualDeviceStateValue;
        private String m_sActualDeviceStateText;
        public ICommand m_cmdReadDaliDeviceState;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the name of the DALI real device
        /// </summary>
        public String DaliRealDeviceName
        {
            get { return m_sDaliRealDeviceName; }
        }

        /// <summary>
        /// Gets the command to switch the DALI device on
        /// </summary>
        public ICommand CommandSwitchDaliDeviceOn
        {
            get { return m_cmdSwitchDaliDeviceOn; }
        }

        /// <summary>
        /// Gets the command to switch the DALI device off
        /// </summary>
        public ICommand CommandSwitchDaliDeviceOff
        {
            get { return m_cmdSwitchDaliDeviceOff; }
        }

        /// <summary>
        /// Set to true by InitControlsBrightness and otherwise changed only through this setter.
        /// </summary>
        public Boolean SelectionOfBrightnessValuesIsEnabled
        {
            get { return m_fSelectionOfBrightnessValuesIsEnabled; }
            set
            {
                if (m_fSelectionOfBrightnessValuesIsEnabled != value)
                {
                    m_fSelectionOfBrightnessValuesIsEnabled = value;
                    RaisePropertyChanged(nameof(SelectionOfBrightnessValuesIsEnabled));
                }
            }
        }

        /// <summary>
        /// The setter assigns the collection without raising PropertyChanged.
        /// </summary>
        public ObservableCollection<IComboBoxImageItemObject> ItemsBrightnessValues
        {
            get { return m_colItemsBrightnessValues; }
            set { m_colItemsBrightnessValues = value; }
        }

        /// <summary>
        /// Also announces both combined parameter properties, because they are rebuilt from this
        /// value each time they are read.
        /// </summary>
        public Byte ActualBrightnessValue
        {
            get { return m_bActualBrightnessValue; }
            set
            {
                if (m_bActualBrightnessValue != value)
                {
                    m_bActualBrightnessValue = value;
                    RaisePropertyChanged(nameof(ActualBrightnessValue));

                    RaisePropertyChanged(nameof(ActualColourTempAndBrightnessValue));

                    RaisePropertyChanged(nameof(ActualColourAndBrightnessValue));
                }
            }
        }

        /// <summary>
        /// Comparison is by reference. A new item first pushes its byte into ActualBrightnessValue
        /// and only then announces itself.
        /// </summary>
        public IComboBoxImageItemObject SelectedBrightnessValueItem
        {
            get { return m_selectedBrightnessValueItem; }
            set
            {
                if (m_selectedBrightnessValueItem != value)
                {
                    m_selectedBrightnessValueItem = value;
                    // UpdateActualBrightnessValue reads the item's Content, so assigning null here
                    // would throw a NullReferenceException.
                    UpdateActualBrightnessValue(value);
                    RaisePropertyChanged(nameof(SelectedBrightnessValueItem));
                }
            }
        }

        /// <summary>
        /// Gets command to set the brightness of the DALI device
        /// </summary>
        public ICommand CommandSetDaliDeviceBrightness
        {
            get { return m_cmdSetDaliDeviceBrightness; }
        }

        /// <summary>
        /// Gets command to read the brightness of the DALI device
        /// </summary>
        public ICommand CommandReadDaliDeviceBrightness
        {
            get { return m_cmdReadDaliDeviceBrightness; }
        }

        public Boolean IsVisibleColourTemp
        {
            get { return m_fIsVisibleColourTemp; }
            set
            {
                if (m_fIsVisibleColourTemp != value)
                {
                    m_fIsVisibleColourTemp = value;
                    RaisePropertyChanged(nameof(IsVisibleColourTemp));
                }
            }
        }

        /// <summary>
        /// A change updates the UInt16 value through an unchecked cast before announcing itself and
        /// the combined parameter. For example, 2700 stays 2700, while 70000 would become 4464
        /// (70000 - 65536).
        /// </summary>
        public Int32 ActualColourTemp
        {
            get { return m_nActualColourTemp; }
            set
            {
                if (m_nActualColourTemp != value)
                {
                    m_nActualColourTemp = value;
                    UpdateActualColourTempValue(value);
                    RaisePropertyChanged(nameof(ActualColourTemp));

                    RaisePropertyChanged(nameof(ActualColourTempAndBrightnessValue));
                }
            }
        }

        /// <summary>
        /// This setter announces only itself. ActualColourTempAndBrightnessValue is announced by
        /// the ActualColourTemp setter that calls it.
        /// </summary>
        public UInt16 ActualColourTempValue
        {
            get { return m_wActualColourTempValue; }
            set
            {
                if (m_wActualColourTempValue != value)
                {
                    m_wActualColourTempValue = value;
                    RaisePropertyChanged(nameof(ActualColourTempValue));
                }
            }
        }

        /// <summary>
        /// The step width and the limits are fixed constants for the input control and carry no
        /// notification.
        /// </summary>
        public Int32 ColourTempStepWidth
        {
            get { return nCOLOUR_TEMP_STEP_WIDTH; }
        }

        public Int32 ColourTempMinValue
        {
            get { return nCOLOUR_TEMP_MIN_VALUE; }
        }

        public Int32 ColourTempMaxValue
        {
            get { return nCOLOUR_TEMP_MAX_VALUE; }
        }

        public String ColourTempUnit
        {
            get { return sCOLOUR_TEMP_UNIT; }
        }

        public Boolean IsValidColourTemp
        {
            get { return m_fIsValidColourTemp; }
            set
            {
                if (m_fIsValidColourTemp != value)
                {
                    m_fIsValidColourTemp = value;
                    RaisePropertyChanged(nameof(IsValidColourTemp));
                }
            }
        }

        /// <summary>
        /// Gets command to set the colour temprature of the DALI device
        /// </summary>
        public ICommand CommandSetDaliDeviceColourTempAndBrightness
        {
            get { return m_cmdSetDaliDeviceColourTempAndBrightness; }
        }

        /// <summary>
        /// Gets command to read the colour temprature of the DALI device
        /// </summary>
        public ICommand CommandReadDaliDeviceColourTemp
        {
            get { return m_cmdReadDaliDeviceColourTemp; }
        }

        /// <summary>
        /// Gets the actual colour temperature and brightness value combined in a parameter object
        /// </summary>
        public ICommandParameterColourTempAndBrightness ActualColourTempAndBrightnessValue
        {
            // A new parameter object is built on every read, so bindings see changes only when the
            // setters of its inputs announce this property.
            get { return new CommandParameterColourTempAndBrightness(ActualColourTempValue, ActualBrightnessValue); }
        }

        public Boolean IsValidColour
        {
            // True only when both parts are valid. Both flags are set to true only by the RGB and
            // RGBW initialisation, so for other devices this stays false.
            get { return (m_fIsValidRgbColour && m_fIsValidAdditionalWhite); }
        }

        public UInt32 ActualColourValue
        {
            get
            {
                // The raw RGB and white values are purged at each read: any channel equal to
                // DaliConst.bMASK is lowered by one, so the combined result never carries a
                // channel equal to the mask.
                UInt32 nRgbColourValue = PurgeRgbColourValue(m_nActualRgbColour);
                Byte bAdditionalWhiteValue = PurgeMaskValue(m_bActualAdditionalWhiteValue);
                return CombineRgbColourAndAdditionalWhite(nRgbColourValue, bAdditionalWhiteValue);
            }
        }

        /// <summary>
        /// Gets command to set the colour of the DALI device
        /// </summary>
        public ICommand CommandSetDaliDeviceColourAndBrightness
        {
            get { return m_cmdSetDaliDeviceColourAndBrightness; }
        }

        /// <summary>
        /// Gets command to read the colour of the DALI device
        /// </summary>
        public ICommand CommandReadDaliDeviceColour
        {
            get { return m_cmdReadDaliDeviceColour; }
        }

        public Boolean IsVisibleRgbColour
        {
            get { return m_fIsVisibleRgbColour; }
            set
            {
                if (m_fIsVisibleRgbColour != value)
                {
                    m_fIsVisibleRgbColour = value;
                    RaisePropertyChanged(nameof(IsVisibleRgbColour));
                }
            }
        }

        /// <summary>
        /// Holds the colour exactly as it was set or received. Purging happens only when
        /// ActualColourValue is read.
        /// </summary>
        public UInt32 ActualRgbColour
        {
            get { return m_nActualRgbColour; }
            set
            {
                if (m_nActualRgbColour != value)
                {
                    m_nActualRgbColour = value;
                    RaisePropertyChanged(nameof(ActualRgbColour));

                    // The combined colour parameter derives from this value, so it is announced
                    // too.
                    RaisePropertyChanged(nameof(ActualColourAndBrightnessValue));
                }
            }
        }

        /// <summary>
        /// Also announces IsValidColour, which depends on this flag.
        /// </summary>
        public Boolean IsValidRgbColour
        {
            get { return m_fIsValidRgbColour; }
            set
            {
                if (m_fIsValidRgbColour != value)
                {
                    m_fIsValidRgbColour = value;
                    RaisePropertyChanged(nameof(IsValidRgbColour));

                    RaisePropertyChanged(nameof(IsValidColour));
                }
            }
        }

        public Boolean IsVisibleAdditionalWhite
        {
            get { return m_fIsVisibleAdditionalWhite; }
            set
            {
                if (m_fIsVisibleAdditionalWhite != value)
                {
                    m_fIsVisibleAdditionalWhite = value;
                    RaisePropertyChanged(nameof(IsVisibleAdditionalWhite));
                }
            }
        }

        /// <summary>
        /// Goes through UpdateActualAdditionalWhiteValue, whose unchecked byte cast maps 300 to 44
        /// and -1 to 255. The byte setter then announces the combined colour parameter.
        /// </summary>
        public Int32 ActualAdditionalWhite
        {
            get { return m_nActualAdditionalWhite; }
            set
            {
                if (m_nActualAdditionalWhite != value)
                {
                    m_nActualAdditionalWhite = value;
                    UpdateActualAdditionalWhiteValue(value);
                    RaisePropertyChanged(nameof(ActualAdditionalWhite));
                }
            }
        }

        /// <summary>
        /// Announces the combined colour parameter, because ActualColourValue reads this byte.
        /// </summary>
        public Byte ActualAdditionalWhiteValue
        {
            get { return m_bActualAdditionalWhiteValue; }
            set
            {
                if (m_bActualAdditionalWhiteValue != value)
                {
                    m_bActualAdditionalWhiteValue = value;
                    RaisePropertyChanged(nameof(ActualAdditionalWhiteValue));

                    RaisePropertyChanged(nameof(ActualColourAndBrightnessValue));
                }
            }
        }

        public Int32 AdditionalWhiteMinValue
        {
            get { return nADDITIONAL_WHITE_MIN_VALUE; }
        }

        public Int32 AdditionalWhiteMaxValue
        {
            get { return nADDITIONAL_WHITE_MAX_VALUE; }
        }

        public Boolean IsValidAdditionalWhite
        {
            get { return m_fIsValidAdditionalWhite; }
            set
            {
                // Also announces IsValidColour, which combines this flag with IsValidRgbColour.
                if (m_fIsValidAdditionalWhite != value)
                {
                    m_fIsValidAdditionalWhite = value;
                    RaisePropertyChanged(nameof(IsValidAdditionalWhite));

                    RaisePropertyChanged(nameof(IsValidColour));
                }
            }
        }

        /// <summary>
        /// Gets the actual colour and brightness values combined in a parameter object
        /// </summary>
        public ICommandParameterColourAndBrightness ActualColourAndBrightnessValue
        {
            // Rebuilt on every read from the purged colour value and the current brightness.
            get { return new CommandParameterColourAndBrightness(ActualColourValue, ActualBrightnessValue); }
        }

        /// <summary>
        /// Holds the raw flag byte. The readable text is kept separately in ActualDeviceStateText.
        /// </summary>
        public Byte ActualDeviceStateValue
        {
            get { return m_bActualDeviceStateValue; }
            set
            {
                if (m_bActualDeviceStateValue != value)
                {
                    m_bActualDeviceStateValue = value;
                    RaisePropertyChanged(nameof(ActualDeviceStateValue));
                }
            }
        }

        public String ActualDeviceStateText
        {
            get { return m_sActualDeviceStateText; }
            set
            {
                // String inequality compares content, so the same text received again raises no
                // notification.
                if (m_sActualDeviceStateText != value)
                {
                    m_sActualDeviceStateText = value;
                    RaisePropertyChanged(nameof(ActualDeviceStateText));
                }
            }
        }

        /// <summary>
        /// Gets command to read the state of the DALI device
        /// </summary>
        public ICommand CommandReadDaliDeviceState
        {
            get { return m_cmdReadDaliDeviceState; }
        }


        #endregion Properties

        /// <summary>
        /// Builds a ready-to-bind view model for one device. The base class holds the logger, the
        /// gateway functions and the DALI system that the commands use.
        /// </summary>
        public TestDaliRealDeviceViewModel(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem,
                                           IDaliRealDevice _daliRealDevice, Boolean _fUseProjectedName)
          : base(_log, _gatewayFunctions, _eDaliSystem)
        {
            // Checked first because the display name and every command need the device.
            if (_daliRealDevice == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDevice)));

            m_fDisposed = false;

            m_daliRealDevice = _daliRealDevice;

            // The helper builds the shown name from the device, and the flag chooses whether the
            // projected name is used.
            String sDisplayName = ComparableDaliRealDevice.CreateDisplayName(_daliRealDevice, _fUseProjectedName);
            m_sDaliRealDeviceName = sDisplayName;

            // InitControls must run before RegisterEventHandler, which casts and subscribes to the
            // read commands created there.
            InitControls();
            RegisterEventHandler();
        }

        /// <summary>
        /// Public entry point. It forwards to Dispose(true) so that the handlers are detached once.
        /// </summary>
        public void Dispose()
        {
            if (m_fDisposed)
                return;

            Dispose(true);
        }

        /// <summary>
        /// When _fDisposing is false, the handlers stay attached but the instance is still marked
        /// disposed.
        /// </summary>
        protected void Dispose(Boolean _fDisposing)
        {
            if (m_fDisposed)
                return;

            if (_fDisposing)
            {
                UnregisterEventHandler();
            }
            m_fDisposed = true;
        }

        #region Private Methods

        /// <summary>
        /// Static so that the static default colour field can use it.
        /// </summary>
        private static UInt32 CombineRgbColourAndAdditionalWhite(UInt32 _nRgbColour, Byte _bAdditionalWhiteValue)
        {
            RgbwColour rgbwColour = new RgbwColour(_nRgbColour, _bAdditionalWhiteValue);
            return rgbwColour.RgbwColourValue;
        }

        /// <summary>
        /// Replaces the referenced collection with a new one holding one item per arc power level,
        /// from 0 up to DaliConst.bARC_POWER_LEVEL_MAX inclusive. The first item is fixed at 0 %
        /// and the last at 100 %.
        /// </summary>
        private void InitCollectionOfLightOutputItems(ref ObservableCollection<IComboBoxImageItemObject> _colItemsLightOutputValues)
        {
            _colItemsLightOutputValues = new ObservableCollection<IComboBoxImageItemObject>();

            // Use an image from selected element
            var imageSource = HelperViews.GetImageForSelectedElement();

            // Add item for   0 %
            String sContent = String.Format("{0:F1} %", 0);
            // Level 0 gets its own item because the loop below starts at level 1.
            Byte bTagContent = 0;
            var comboBoxItem = new ComboBoxImageItemObject(-1, imageSource, null, sContent, bTagContent);
            _colItemsLightOutputValues.Add(comboBoxItem);

            // Add all items for 0.409 to 100 %
            while ((bTagContent = (Byte)(bTagContent + 1)) < DaliConst.bARC_POWER_LEVEL_MAX)
            {
                // The percentage for each level comes from the helper, and the level byte stays
                // the item's tag.
                Double dbLightOutput = DaliHelper.CalcLightOutputFromArcPowerLevel(bTagContent);
                // Levels of 170 and above are shown with two decimals, lower levels with three.
                // For example, a value of 12.3456 shows as "12.35 %" in the first case and 12.3456
                // as "12.346 %" in the second.
                sContent = String.Format((bTagContent >= 170) /* 170 (-> 10 % LightOutput) --> e ^ (  (AB - 1)/ 18.11125 ) */
                                            ? "{0:F2} %" : "{0:F3} %", dbLightOutput);
                comboBoxItem = new ComboBoxImageItemObject(-1, imageSource, null, sContent, bTagContent);
                _colItemsLightOutputValues.Add(comboBoxItem);
            }

            // Add item for 100 %
            sContent = String.Format("{0:F1} %", 100);
            // The maximum level is added separately with the fixed text "100.0 %".
            bTagContent = DaliConst.bARC_POWER_LEVEL_MAX;
            comboBoxItem = new ComboBoxImageItemObject(-1, imageSource, null, sContent, bTagContent);
            _colItemsLightOutputValues.Add(comboBoxItem);
        }

        /// <summary>
        /// Colour initialisation runs before visibility because the detected colour type decides
        /// which controls are shown. Switch, brightness and device state do not depend on the
        /// device type.
        /// </summary>
        private void InitControls()
        {
            InitControlsSwitch();
            InitControlsBrightness();
            Nullable<EnumDaliColourType> enDaliColourType = InitControlsColour();
            InitControlsDeviceState();
            InitVisibilityOfControls(enDaliColourType);
        }

        /// <summary>
        /// Sets white defaults of 254 and valid. The white controls stay hidden until
        /// InitVisibilityOfControls shows them for RGBW devices.
        /// </summary>
        private void InitControlsAdditionalWhite()
        {
            m_fIsVisibleAdditionalWhite = false;
            m_nActualAdditionalWhite = nDEFAULT_ACTUAL_ADDITIONAL_WHITE;
            m_bActualAdditionalWhiteValue = Convert.ToByte(m_nActualAdditionalWhite);
            m_fIsValidAdditionalWhite = true;
        }

        /// <summary>
        /// Brightness selection is enabled, and both brightness commands are created for every
        /// device.
        /// </summary>
        private void InitControlsBrightness()
        {
            m_fSelectionOfBrightnessValuesIsEnabled = true;
            InitCollectionOfLightOutputItems(ref m_colItemsBrightnessValues);

            // The last item is the maximum arc power level, so new devices start at 100 %.
            Int32 nIndexOfDefaultItem = m_colItemsBrightnessValues.Count - 1;
            // The collection always holds at least two items, so the condition is true and the
            // last item is chosen. The property setter also updates ActualBrightnessValue.
            SelectedBrightnessValueItem = (m_colItemsBrightnessValues.Count > nIndexOfDefaultItem)
                                              ? m_colItemsBrightnessValues.ElementAt(nIndexOfDefaultItem)
                                              : null;

            if (SelectedBrightnessValueItem != null)
                UpdateActualBrightnessValue(SelectedBrightnessValueItem);

            // RegisterEventHandler subscribes to the read command created here without a null
            // check.
            m_cmdSetDaliDeviceBrightness = new CallSetDaliDeviceBrightnessCommand(this.GatewayFunctions, DaliSystem, m_daliRealDevice);
            m_cmdReadDaliDeviceBrightness = new CallReadDaliDeviceBrightnessCommand(this.GatewayFunctions, DaliSystem, m_daliRealDevice);
        }

        /// <summary>
        /// Returns the detected type, or null for a device without DT8, so that InitControls can
        /// pass it on to InitVisibilityOfControls.
        /// </summary>
        private Nullable<EnumDaliColourType> InitControlsColour()
        {
            Nullable<EnumDaliColourType> enDaliColourType = GetDaliColourTypeFromDaliRealDevice(m_daliRealDevice);

            if (enDaliColourType != null)
            {
                switch (enDaliColourType)
                {
                    // XY coordinate devices get no colour controls, and their colour commands stay
                    // null.
                    case EnumDaliColourType.XyCoordinates:
                        break;

                    case EnumDaliColourType.ColourTemperature:
                        InitControlsColourTemp();
                        break;

                    case EnumDaliColourType.Rgb:
                    case EnumDaliColourType.Rgbw:
                        InitControlsRgbAndRgbwColour(enDaliColourType.Value);
                        break;

                    default:
                        // Any other value aborts construction with InvalidEnumArgumentException.
                        throw new InvalidEnumArgumentException(nameof(enDaliColourType), (Int32)enDaliColourType, typeof(EnumDaliColourType));
                }
            }

            return enDaliColourType;
        }

        /// <summary>
        /// Colour temperature starts at 0 K, marked valid but hidden. The set and read commands
        /// exist only for this device type.
        /// </summary>
        private void InitControlsColourTemp()
        {
            m_fIsVisibleColourTemp = false;
            m_nActualColourTemp = nDEFAULT_ACTUAL_COLOUR_TEMP;
            m_wActualColourTempValue = Convert.ToUInt16(m_nActualColourTemp);
            m_fIsValidColourTemp = true;

            m_cmdSetDaliDeviceColourTempAndBrightness = new CallSetDaliDeviceColourTempAndBrightnessCommand(this.GatewayFunctions, DaliSystem,
                                                                                                            m_daliRealDevice);

            m_cmdReadDaliDeviceColourTemp = new CallReadDaliDeviceColourTempCommand(this.GatewayFunctions, DaliSystem, m_daliRealDevice);
        }

        /// <summary>
        /// The state starts as flag byte 0x00 with empty text until a state reply arrives.
        /// </summary>
        private void InitControlsDeviceState()
        {
            m_bActualDeviceStateValue = bDEFAULT_ACTUAL_DEVICE_STATE_VALUE;
            m_sActualDeviceStateText = sDEFAULT_DEVICE_STATE_TEXT;

            m_cmdReadDaliDeviceState = new CallReadDaliDeviceStateCommand(this.GatewayFunctions, DaliSystem, m_daliRealDevice);
        }

        /// <summary>
        /// RGB and RGBW share the same command classes, which are given the mapped colour type.
        /// Only these two types reach this method, so the mapping is never null here.
        /// </summary>
        private void InitControlsRgbAndRgbwColour(EnumDaliColourType _eDaliColourType)
        {
            Nullable<EnumColourType> enColourType = GetColourTypeFromDaliColourType(_eDaliColourType);
            if (enColourType != null)
            {
                m_nActualColourValue = nDEFAULT_ACTUAL_COLOUR_VALUE;

                m_cmdSetDaliDeviceColourAndBrightness = new CallSetDaliDeviceColourAndBrightnessCommand(this.GatewayFunctions, DaliSystem,
                                                                                                        m_daliRealDevice, enColourType.Value);

                m_cmdReadDaliDeviceColour = new CallReadDaliDeviceColourCommand(this.GatewayFunctions, DaliSystem,
                                                                              m_daliRealDevice, enColourType.Value);

                InitControlsRgbColour();
                InitControlsAdditionalWhite();
            }
        }

        /// <summary>
        /// RGB defaults of 0xFEFEFE, valid and hidden.
        /// </summary>
        private void InitControlsRgbColour()
        {
            m_fIsVisibleRgbColour = false;
            m_nActualRgbColour = nDEFAULT_ACTUAL_RGB_COLOUR;
            m_fIsValidRgbColour = true;
        }

        /// <summary>
        /// One command class serves both directions, fixed to On or Off at creation.
        /// </summary>
        private void InitControlsSwitch()
        {
            m_cmdSwitchDaliDeviceOn = new CallSwitchDaliDeviceCommand(this.GatewayFunctions, DaliSystem, m_daliRealDevice, EnumSwitch.On);
            m_cmdSwitchDaliDeviceOff = new CallSwitchDaliDeviceCommand(this.GatewayFunctions, DaliSystem, m_daliRealDevice, EnumSwitch.Off);
        }

        /// <summary>
        /// Every colour control is hidden first, so for null or XY coordinate devices all colour
        /// controls stay hidden.
        /// </summary>
        private void InitVisibilityOfControls(Nullable<EnumDaliColourType> _enDaliColourType)
        {
            HideAllColourControlGearControls();

            if (_enDaliColourType != null)
            {
                switch (_enDaliColourType)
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
                        // RGBW shows the RGB controls plus the additional white controls.
                        ShowRgbwColourControls();
                        break;

                    default:
                        throw new InvalidEnumArgumentException(nameof(_enDaliColourType), (Int32)_enDaliColourType, typeof(EnumDaliColourType));
                }
            }
        }

        /// <summary>
        /// Removing the handlers first means that a repeated call does not attach them twice,
        /// because removing a delegate that is not attached leaves a C# event unchanged. The colour
        /// and colour temperature commands are subscribed only when they were created.
        /// </summary>
        private void RegisterEventHandler()
        {
            UnregisterEventHandler();

            m_gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;

            (m_cmdReadDaliDeviceBrightness as CallReadDaliDeviceBrightnessCommand).EvgBrightnessReceived
                += OnTestDaliRealDeviceViewModel_EvgBrightnessReceived;

            (m_cmdReadDaliDeviceState as CallReadDaliDeviceStateCommand).EvgStateReceived
                += OnTestDaliRealDeviceViewModel_EvgStateReceived;

            if (m_cmdReadDaliDeviceColour != null)
                (m_cmdReadDaliDeviceColour as CallReadDaliDeviceColourCommand).EvgColourReceived
                    += OnTestDaliRealDeviceViewModel_EvgColourReceived;

            if (m_cmdReadDaliDeviceColourTemp != null)
                (m_cmdReadDaliDeviceColourTemp as CallReadDaliDeviceColourTempCommand).EvgColourTempReceived
                    += OnTestDaliRealDeviceViewModel_EvgColourTempReceived;
        }

        /// <summary>
        /// Mirrors RegisterEventHandler step for step, including the null checks for the optional
        /// colour commands.
        /// </summary>
        private void UnregisterEventHandler()
        {
            m_gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;

            (m_cmdReadDaliDeviceBrightness as CallReadDaliDeviceBrightnessCommand).EvgBrightnessReceived
                -= OnTestDaliRealDeviceViewModel_EvgBrightnessReceived;

            (m_cmdReadDaliDeviceState as CallReadDaliDeviceStateCommand).EvgStateReceived
                -= OnTestDaliRealDeviceViewModel_EvgStateReceived;

            if (m_cmdReadDaliDeviceColour != null)
                (m_cmdReadDaliDeviceColour as CallReadDaliDeviceColourCommand).EvgColourReceived
                    -= OnTestDaliRealDeviceViewModel_EvgColourReceived;

            if (m_cmdReadDaliDeviceColourTemp != null)
                (m_cmdReadDaliDeviceColourTemp as CallReadDaliDeviceColourTempCommand).EvgColourTempReceived
                    -= OnTestDaliRealDeviceViewModel_EvgColourTempReceived;
        }

        #endregion Private Methods

        #region Event Handling

        /// <summary>
        /// Once a gateway call is no longer active, the WPF CommandManager is asked to re-query
        /// CanExecute on the bound commands.
        /// </summary>
        private void OnGatewayFunctions_FunctionCallIsActiveChanged(Object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            if (e.IsActive == false)
                CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The received level is mapped to the matching combo box item, whose selection then
        /// updates ActualBrightnessValue.
        /// </summary>
        private void OnTestDaliRealDeviceViewModel_EvgBrightnessReceived(Object sender, EvgBrightnessReceivedEventArgs e)
        {
            Byte bBrightness = e.Brightness;
            SetSelectedBrightnessValueItemFromBrightnessValue(bBrightness);
        }

        /// <summary>
        /// Splits the received value into RGB and white. Assigning through the properties updates
        /// both white fields and announces the combined colour parameter.
        /// </summary>
        private void OnTestDaliRealDeviceViewModel_EvgColourReceived(Object sender, EvgColourReceivedEventArgs e)
        {
            RgbwColour rgbwColour = new RgbwColour(e.Colour);
            UInt32 nRgbColour = rgbwColour.RgbColourValue;
            Byte bWhite = rgbwColour.W;

            SetActualRgbColourFromRgbColourValue(nRgbColour);
            SetActualAdditionalWhiteFromWhiteValue(bWhite);
        }

        /// <summary>
        /// Goes through ActualColourTemp, so both the Int32 input and the UInt16 value are updated.
        /// </summary>
        private void OnTestDaliRealDeviceViewModel_EvgColourTempReceived(Object sender, EvgColourTempReceivedEventArgs e)
        {
            UInt16 wColourTemp = e.ColourTemp;
            SetActualColourTempFromColourTempValue(wColourTemp);
        }

        /// <summary>
        /// The flags and the validity flag are passed on together, because the text depends on
        /// both.
        /// </summary>
        private void OnTestDaliRealDeviceViewModel_EvgStateReceived(Object sender, EvgStateReceivedEventArgs e)
        {
            EnumEvgStateFlags eStateFlags = e.StateFlags;
            Boolean fStateValid = e.StateValid;

            SetActualDeviceStateValue(eStateFlags, fStateValid);
        }

        #endregion Event Handling

        #region Auxiliary methods

        #region Get methods

        /// <summary>
        /// Only devices reporting DT8 colour control gear are examined. Their raw sub-information
        /// is wrapped and mapped by the helper, and any other device yields null.
        /// </summary>
        private Nullable<EnumDaliColourType> GetDaliColourTypeFromDaliRealDevice(IDaliRealDevice _daliRealDevice)
        {
            Nullable<EnumDaliColourType> enDaliColourType = null;

            Boolean fHasDaliDeviceTypeDt8 = _daliRealDevice.HasDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear);

            if (fHasDaliDeviceTypeDt8 == true)
            {
                SubInformationOfDaliDeviceType8 subInformationOfDaliDeviceType8 = new SubInformationOfDaliDeviceType8(
                    _daliRealDevice.GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear).RawValue);
                enDaliColourType = DaliHelper.ToEnumDaliColourType(subInformationOfDaliDeviceType8);
            }

            return enDaliColourType;
        }

        /// <summary>
        /// Maps RGB and RGBW to their colour types and any other value to null.
        /// </summary>
        private Nullable<EnumColourType> GetColourTypeFromDaliColourType(EnumDaliColourType _eDaliColourType)
        {
            Nullable<EnumColourType> enColourType = null;

            if (_eDaliColourType == EnumDaliColourType.Rgb)
                enColourType = EnumColourType.Rgb;

            else if (_eDaliColourType == EnumDaliColourType.Rgbw)
                enColourType = EnumColourType.Rgbw;

            return enColourType;
        }

        /// <summary>
        /// Gets the description of the specified enum value and the specified available flag.
        /// </summary>
        /// <param name="_eStateFlags">Enum value to retrieve the description for.</param>
        /// <param name="_fStateValid">State about enum value is available</param>
        /// <returns>The description of the specified enum value and the available flag</returns>
        private String GetDeviceStateTextFromState(EnumEvgStateFlags _eStateFlags, Boolean _fStateValid)
        {
            String sDeviceStateText = String.Empty;
            if (_fStateValid == true)
            {
                String sDescription = String.Empty;

                sDescription = _eStateFlags.HasFlag(EnumEvgStateFlags.ControlGearFailure) ? Properties.Resources.sEvgStateValueFailure
                                                                                          : Properties.Resources.sEvgStateValueOk;
                sDeviceStateText += String.Format(Properties.Resources.sFormatEvgStateControlGearFailure, sDescription)
                                      + Environment.NewLine;

                sDescription = _eStateFlags.HasFlag(EnumEvgStateFlags.LampFailure) ? Properties.Resources.sEvgStateValueFailure
                                                                                   : Properties.Resources.sEvgStateValueOk;
                sDeviceStateText += String.Format(Properties.Resources.sFormatEvgStateLampFailure, sDescription) + Environment.NewLine;

                sDescription = _eStateFlags.HasFlag(EnumEvgStateFlags.LampOn) ? Properties.Resources.sEvgStateValueOn
                                                                              : Properties.Resources.sEvgStateValueOff;
                sDeviceStateText += String.Format(Properties.Resources.sFormatEvgStateLampOn, sDescription) + Environment.NewLine;

                sDescription = _eStateFlags.HasFlag(EnumEvgStateFlags.LimitError) ? Properties.Resources.sEvgStateValueYes
                                                                                  : Properties.Resources.sEvgStateValueNo;
                sDeviceStateText += String.Format(Properties.Resources.sFormatEvgStateLimitError, sDescription) + Environment.NewLine;

                sDescription = _eStateFlags.HasFlag(EnumEvgStateFlags.FadeRunning) ? Properties.Resources.sEvgStateValueYes
                                                                                   : Properties.Resources.sEvgStateValueNo;
                sDeviceStateText += String.Format(Properties.Resources.sFormatEvgStateFadeRunning, sDescription) + Environment.NewLine;

                sDescription = _eStateFlags.HasFlag(EnumEvgStateFlags.ResetState) ? Properties.Resources.sEvgStateValueYes
                                                                                  : Properties.Resources.sEvgStateValueNo;
                sDeviceStateText += String.Format(Properties.Resources.sFormatEvgStateResetState, sDescription) + Environment.NewLine;

                sDescription = _eStateFlags.HasFlag(EnumEvgStateFlags.ShortAddress) ? Properties.Resources.sEvgStateValueMasked
                                                                                    : Properties.Resources.sEvgStateValueNotMasked;
                sDeviceStateText += String.Format(Properties.Resources.sFormatEvgStateShortAddress, sDescription) + Environment.NewLine;

                sDescription = _eStateFlags.HasFlag(EnumEvgStateFlags.PowerCycleSeen) ? Properties.Resources.sEvgStateValueYes
                                                                                      : Properties.Resources.sEvgStateValueNo;
                sDeviceStateText += String.Format(Properties.Resources.sFormatEvgStatePowerCycleSeen, sDescription) + Environment.NewLine;
            }

            return sDeviceStateText;
        }

        #endregion Get methods

        #region Hide and Show control methods

        /// <summary>
        /// Hiding RGBW also hides both the RGB and the additional white controls.
        /// </summary>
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
            SetIsVisibleOfRgbColourControls(false);
        }

        private void ShowRgbColourControls()
        {
            SetIsVisibleOfRgbColourControls(true);
        }

        /// <summary>
        /// The visibility is set through the property so that bound controls are notified.
        /// </summary>
        private void SetIsVisibleOfRgbColourControls(Boolean _fIsVisible)
        {
            IsVisibleRgbColour = _fIsVisible;
        }

        private void HideAdditionalWhiteControls()
        {
            SetIsVisibleOfAdditionalWhiteControls(false);
        }

        private void ShowAdditionalWhiteControls()
        {
            SetIsVisibleOfAdditionalWhiteControls(true);
        }

        private void SetIsVisibleOfAdditionalWhiteControls(Boolean _fIsVisible)
        {
            IsVisibleAdditionalWhite = _fIsVisible;
        }

        private void HideTunableWhiteControls()
        {
            SetIsVisibleOfTunableWhiteControls(false);
        }

        private void ShowTunableWhiteControls()
        {
            SetIsVisibleOfTunableWhiteControls(true);
        }

        private void SetIsVisibleOfTunableWhiteControls(Boolean _fIsVisible)
        {
            IsVisibleColourTemp = _fIsVisible;
        }

        #endregion Hide and Show control methods

        #region Set methods

        /// <summary>
        /// Widens the byte so that the int input and, through its setter, the byte value and
        /// combined colour update.
        /// </summary>
        private void SetActualAdditionalWhiteFromWhiteValue(Byte _bWhite)
        {
            this.ActualAdditionalWhite = Convert.ToInt32(_bWhite);
        }

        private void SetActualRgbColourFromRgbColourValue(UInt32 _nRgbColour)
        {
            this.ActualRgbColour = _nRgbColour;
        }

        private void SetActualColourTempFromColourTempValue(UInt16 _wColourTemp)
        {
            this.ActualColourTemp = Convert.ToInt32(_wColourTemp);
        }

        private void SetActualDeviceStateValue(EnumEvgStateFlags _eStateFlags, Boolean _fStateValid)
        {
            // The flags are stored as a byte next to the text built from them.
            this.ActualDeviceStateValue = (Byte)_eStateFlags;
            this.ActualDeviceStateText = GetDeviceStateTextFromState(_eStateFlags, _fStateValid);
        }

        /// <summary>
        /// Linear search that selects the first item whose level equals the received byte. A value
        /// with no matching item, such as one above DaliConst.bARC_POWER_LEVEL_MAX, leaves the
        /// selection unchanged.
        /// </summary>
        private void SetSelectedBrightnessValueItemFromBrightnessValue(Byte _bBrightness)
        {
            foreach (IComboBoxImageItemObject comboBoxItem in m_colItemsBrightnessValues)
            {
                // Unboxing cast, which succeeds only when Content holds a Byte.
                if ((Byte)comboBoxItem.Content == _bBrightness)
                {
                    this.SelectedBrightnessValueItem = comboBoxItem;
                    break;
                }
            }
        }

        #endregion Set methods

        #region Update methodes

        /// <summary>
        /// Lowers a value equal to DaliConst.bMASK by one and returns every other value unchanged.
        /// </summary>
        private Byte PurgeMaskValue(Byte _bValue)
        {
            Byte bNewValue = _bValue;
            if (_bValue == DaliConst.bMASK)
                bNewValue = (Byte)(_bValue - 1);
            return bNewValue;
        }

        /// <summary>
        /// Splits the value into red, green and blue, purges each channel of the mask value, and
        /// rebuilds the result from the three purged channels only.
        /// </summary>
        private UInt32 PurgeRgbColourValue(UInt32 _nColourValue)
        {
            RgbwColour rgbwColour = new RgbwColour(_nColourValue);

            Byte bNewRedValue = PurgeMaskValue(rgbwColour.R);
            Byte bNewGreenValue = PurgeMaskValue(rgbwColour.G);
            Byte bNewBlueValue = PurgeMaskValue(rgbwColour.B);
            rgbwColour = new RgbwColour(bNewRedValue, bNewGreenValue, bNewBlueValue);

            return rgbwColour.RgbColourValue;
        }

        private void UpdateActualAdditionalWhiteValue(Int32 _nWhite)
        {
            // Unchecked cast, so values outside 0..255 wrap around instead of failing.
            ActualAdditionalWhiteValue = (Byte)_nWhite;
        }

        private void UpdateActualBrightnessValue(IComboBoxImageItemObject _item)
        {
            // Unboxes the selected item's level. Setting the same level again raises no
            // notification.
            ActualBrightnessValue = (Byte)_item.Content;
        }

        private void UpdateActualColourTempValue(Int32 _nActualColourTemp)
        {
            // Unchecked cast to UInt16: values 0..65535 pass unchanged and others wrap.
            ActualColourTempValue = (UInt16)_nActualColourTemp;
        }

        #endregion Update methodes

        #endregion Auxiliary methods
    }
}
