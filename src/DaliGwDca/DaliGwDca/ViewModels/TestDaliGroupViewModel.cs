using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    /// <summary>
    /// The 'TestDaliGroupViewModel' (MVVM pattern).
    /// </summary>
    public class TestDaliGroupViewModel :
        TestViewModelBase,
        ITestDaliGroupViewModel
    {
        /// <summary>
        /// The value of Colour Temp to use during the start of the program.
        /// </summary>
        private const int nDEFAULT_ACTUAL_COLOUR_TEMP = 0;
        /// <summary>
        /// The step width of Colour Temp.
        /// </summary>
        private const int nCOLOUR_TEMP_STEP_WIDTH = 50;
        /// <summary>
        /// The minimum value.
        /// </summary>
        private const int nCOLOUR_TEMP_MIN_VALUE = 0;
        /// <summary>
        /// The maximum value.
        /// </summary>
        private const int nCOLOUR_TEMP_MAX_VALUE = 10000;
        /// <summary>
        /// The symbol for the Unit (Kelvin = K).
        /// </summary>
        private const string sCOLOUR_TEMP_UNIT = "K";
        /// <summary>
        /// The value of the RGB Colour to use during the start of the program (16777215 / 0x00FFFFFF => 'white').
        /// </summary>
        private const uint nDEFAULT_ACTUAL_RGB_COLOUR = 16777215u;
        /// <summary>
        /// The value of the additional 'White' to use during the start of the program (255 => 'white').
        /// </summary>
        private const int nDEFAULT_ACTUAL_ADDITIONAL_WHITE = 255;
        /// <summary>
        /// The minimum value.
        /// </summary>
        private const int nADDITIONAL_WHITE_MIN_VALUE = 0;
        /// <summary>
        /// The maximum value.
        /// </summary>
        private const int nADDITIONAL_WHITE_MAX_VALUE = 255;
        /// <summary>
        /// The value of Colour (RGBW) to use during the start of the program.
        /// </summary>
        private static readonly uint nDEFAULT_ACTUAL_COLOUR_VALUE =
            CombineRgbColourAndAdditionalWhite(nDEFAULT_ACTUAL_RGB_COLOUR, nDEFAULT_ACTUAL_ADDITIONAL_WHITE);

        /// <summary>
        /// Flag: Has Dispose already been called? 
        /// </summary>
        private bool m_fDisposed;

        /// <summary>
        /// The 'DaliGroup'.
        /// </summary>
        private IDaliGroup m_daliGroup;
        /// <summary>
        /// The name of the 'DaliGroup'.
        /// </summary>
        private string m_sDaliGroupName;
        /// <summary>
        /// The 'CommandSwitchDaliGroupOn'.
        /// </summary>
        private ICommand m_cmdSwitchDaliGroupOn;
        /// <summary>
        /// The 'CommandSwitchDaliGroupOff'.
        /// </summary>
        private ICommand m_cmdSwitchDaliGroupOff;

        /// <summary>
        /// Flag: Is selection of 'Brightness' values enabled.
        /// </summary>
        private bool m_fSelectionOfBrightnessValuesIsEnabled;
        /// <summary>
        /// The collection of items of 'Brightness' values.
        /// </summary>
        private ObservableCollection<IComboBoxImageItemObject> m_colItemsBrightnessValues;
        /// <summary>
        /// The item of specified 'Brightness' value.
        /// </summary>
        private IComboBoxImageItemObject m_selectedBrightnessValueItem;
        /// <summary>
        /// The (actual) 'Brightness' value.
        /// </summary>
        private byte m_bActualBrightnessValue;
        /// <summary>
        /// The command 'CommandSetDaliGroupBrightness'.
        /// </summary>
        public ICommand m_cmdSetDaliGroupBrightness;
        /// <summary>
        /// The command 'CommandReadDaliGroupBrightness'.
        /// </summary>
        public ICommand m_cmdReadDaliGroupBrightness;

        /// <summary>
        /// Flag: Is visible the Colour Temp controls.
        /// </summary>
        private bool m_fIsVisibleColourTemp;
        /// <summary>
        /// The (actual) 'ColourTemp' value.
        /// </summary>
        private int m_nActualColourTemp;
        /// <summary>
        /// The (actual) 'ColourTemp' value used by control.
        /// </summary>
        private ushort m_wActualColourTempValue;
        /// <summary>
        /// Flag: Is valid the specified Colour Temp.
        /// </summary>
        private bool m_fIsValidColourTemp;
        /// <summary>
        /// The command 'CommandSetDaliGroupColourTemp'.
        /// </summary>
        public ICommand m_cmdSetDaliGroupColourTemp;
        /// <summary>
        /// The command 'CommandReadDaliGroupColourTemp'.
        /// </summary>
        public ICommand m_cmdReadDaliGroupColourTemp;

        /// <summary>
        /// The (actual) 'ColourValue' value.
        /// </summary>
        private uint m_nActualColourValue;

        /// <summary>
        /// Flag: Is visible the RGB Colour controls.
        /// </summary>
        private bool m_fIsVisibleRgbColour;
        /// <summary>
        /// The (actual) 'RgbColour' value.
        /// </summary>
        private uint m_nActualRgbColour;
        /// <summary>
        /// Flag: Is valid the specified RGB Colour.
        /// </summary>
        private bool m_fIsValidRgbColour;
        /// <summary>
        /// The command 'CommandSetDaliGroupColour'.
        /// </summary>
        public ICommand m_cmdSetDaliGroupColour;
        /// <summary>
        /// The command 'CommandReadDaliGroupColour'.
        /// </summary>
        public ICommand m_cmdReadDaliGroupColour;

        /// <summary>
        /// Flag: Is visible the Additional White controls.
        /// </summary>
        private bool m_fIsVisibleAdditionalWhite;
        /// <summary>
        /// The (actual) 'AdditionalWhite' value.
        /// </summary>
        private int m_nActualAdditionalWhite;
        /// <summary>
        /// The (actual) 'AdditionalWhite' value used by control.
        /// </summary>
        private byte m_bActualAdditionalWhiteValue;
        /// <summary>
        /// Flag: Is valid the specified Additional White.
        /// </summary>
        private bool m_fIsValidAdditionalWhite;

        #region Properties

        /// <summary>
        /// The name of the 'DaliGroup'.
        /// </summary>
        public String DaliGroupName
        {
            get
            {
                return m_sDaliGroupName;
            }
        }

        /// <summary>
        /// The 'CommandSwitchDaliGroupOn'.
        /// </summary>
        public ICommand CommandSwitchDaliGroupOn
        {
            get
            {
                return m_cmdSwitchDaliGroupOn;
            }
        }

        /// <summary>
        /// The 'CommandSwitchDaliGroupOff'.
        /// </summary>
        public ICommand CommandSwitchDaliGroupOff
        {
            get
            {
                return m_cmdSwitchDaliGroupOff;
            }
        }

        /// <summary>
        /// Flag: Is selection of 'Brightness' values enabled.
        /// </summary>
        public Boolean SelectionOfBrightnessValuesIsEnabled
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
        /// The collection of items of 'Brightness' values.
        /// </summary>
        public ObservableCollection<IComboBoxImageItemObject> ItemsBrightnessValues
        {
            get
            {
                return m_colItemsBrightnessValues;
            }
            set
            {
                // Replacing the collection raises no change notification, so a bound view keeps
                // showing the old collection.
                m_colItemsBrightnessValues = value;
            }
        }

        /// <summary>
        /// The (actual) 'Brightness' value.
        /// </summary>
        public Byte ActualBrightnessValue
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
        /// The item of specified 'Brightness' value.
        /// </summary>
        public IComboBoxImageItemObject SelectedBrightnessValueItem
        {
            get
            {
                return m_selectedBrightnessValueItem;
            }
            set
            {
                if (m_selectedBrightnessValueItem != value)
                {
                    m_selectedBrightnessValueItem = value;
                    // ActualBrightnessValue is updated, and announces its own change, before
                    // SelectedBrightnessValueItem is announced. So a listener to the selection
                    // already sees the matching brightness.
                    UpdateActualBrightnessValue(value);
                    RaisePropertyChanged("SelectedBrightnessValueItem");
                }
            }
        }

        /// <summary>
        /// The command 'CommandSetDaliGroupBrightness'.
        /// </summary>
        public ICommand CommandSetDaliGroupBrightness
        {
            get
            {
                return m_cmdSetDaliGroupBrightness;
            }
        }

        /// <summary>
        /// The command 'CommandReadDaliGroupBrightness'.
        /// </summary>
        public ICommand CommandReadDaliGroupBrightness
        {
            get
            {
                return m_cmdReadDaliGroupBrightness;
            }
        }

        /// <summary>
        /// Flag: Is visible the Colour Temp controls.
        /// </summary>
        public Boolean IsVisibleColourTemp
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
        /// The (actual) 'ColourTemp' value.
        /// </summary>
        public Int32 ActualColourTemp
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
                    // Keeps the UInt16 value used by the control in step with this Int32 value.
                    UpdateActualColourTempValue(value);
                    RaisePropertyChanged("ActualColourTemp");
                }
            }
        }

        /// <summary>
        /// The (actual) 'ColourTemp' value used by control.
        /// </summary>
        public UInt16 ActualColourTempValue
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
        /// The step width of Colour Temp.
        /// </summary>
        public Int32 ColourTempStepWidth
        {
            get
            {
                return nCOLOUR_TEMP_STEP_WIDTH;
            }
        }

        /// <summary>
        /// The minimum value of Colour Temp.
        /// </summary>
        public Int32 ColourTempMinValue
        {
            get
            {
                return nCOLOUR_TEMP_MIN_VALUE;
            }
        }

        /// <summary>
        /// The maximum value of Colour Temp.
        /// </summary>
        public Int32 ColourTempMaxValue
        {
            get
            {
                return nCOLOUR_TEMP_MAX_VALUE;
            }
        }

        /// <summary>
        /// The symbol for the Unit (Kelvin = K) of Colour Temp.
        /// </summary>
        public String ColourTempUnit
        {
            get
            {
                return sCOLOUR_TEMP_UNIT;
            }
        }

        /// <summary>
        /// Flag: Is valid the specified Colour Temp.
        /// </summary>
        public Boolean IsValidColourTemp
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
        /// The command 'CommandSetDaliGroupColourTemp'.
        /// </summary>
        public ICommand CommandSetDaliGroupColourTemp
        {
            get
            {
                return m_cmdSetDaliGroupColourTemp;
            }
        }

        /// <summary>
        /// The command 'CommandReadDaliGroupColourTemp'.
        /// </summary>
        public ICommand CommandReadDaliGroupColourTemp
        {
            get
            {
                return m_cmdReadDaliGroupColourTemp;
            }
        }

        /// <summary>
        /// Flag: Is valid the specified Colour (RGBW).
        /// </summary>
        public Boolean IsValidColour
        {
            get
            {
                // Derived from two flags. Their setters raise "IsValidColour", which is the only
                // way bindings learn that this value changed.
                return (m_fIsValidRgbColour &&
                        m_fIsValidAdditionalWhite);
            }
        }

        /// <summary>
        /// The (actual) 'ColourValue' value.
        /// </summary>
        public UInt32 ActualColourValue
        {
            get
            {
                // Computed on every read from the RGB colour and the white byte. There is no
                // backing field, so the setters of ActualRgbColour and ActualAdditionalWhiteValue
                // raise "ActualColourValue" themselves.
                return CombineRgbColourAndAdditionalWhite(m_nActualRgbColour,
                                                          m_bActualAdditionalWhiteValue);
            }
        }

        /// <summary>
        /// The command 'CommandSetDaliGroupColour'.
        /// </summary>
        public ICommand CommandSetDaliGroupColour
        {
            get
            {
                return m_cmdSetDaliGroupColour;
            }
        }

        /// <summary>
        /// The command 'CommandReadDaliGroupColour'.
        /// </summary>
        public ICommand CommandReadDaliGroupColour
        {
            get
            {
                return m_cmdReadDaliGroupColour;
            }
        }

        /// <summary>
        /// Flag: Is visible the RGB Colour controls.
        /// </summary>
        public Boolean IsVisibleRgbColour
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
        /// The (actual) 'RgbColour' value.
        /// </summary>
        public UInt32 ActualRgbColour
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
                    // ActualColourValue is computed from this value, so its change is announced as
                    // well.
                    RaisePropertyChanged("ActualColourValue");
                }
            }
        }

        /// <summary>
        /// Flag: Is valid the specified RGB Colour.
        /// </summary>
        public Boolean IsValidRgbColour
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
                    RaisePropertyChanged("IsValidColour");
                }
            }
        }

        /// <summary>
        /// Flag: Is visible the Additional White controls.
        /// </summary>
        public Boolean IsVisibleAdditionalWhite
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
        /// The (actual) 'AdditionalWhite' value.
        /// </summary>
        public Int32 ActualAdditionalWhite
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
                    // Keeps the Byte value used by the control in step; that setter also announces
                    // ActualColourValue.
                    UpdateActualAdditionalWhiteValue(value);
                    RaisePropertyChanged("ActualAdditionalWhite");
                }
            }
        }

        /// <summary>
        /// The (actual) 'AdditionalWhite' value used by control.
        /// </summary>
        public Byte ActualAdditionalWhiteValue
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
                    // ActualColourValue is computed from this byte too, so its change is announced
                    // as well.
                    RaisePropertyChanged("ActualColourValue");
                }
            }
        }

        /// <summary>
        /// The minimum value of Additional White.
        /// </summary>
        public Int32 AdditionalWhiteMinValue
        {
            get
            {
                return nADDITIONAL_WHITE_MIN_VALUE;
            }
        }

        /// <summary>
        /// The maximum value of Additional White.
        /// </summary>
        public Int32 AdditionalWhiteMaxValue
        {
            get
            {
                return nADDITIONAL_WHITE_MAX_VALUE;
            }
        }

        /// <summary>
        /// Flag: Is valid the specified Additional White.
        /// </summary>
        public Boolean IsValidAdditionalWhite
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
        #endregion // Properties

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="_log">The log of the current application.</param>
        /// <param name="_gatewayFunctions">The 'GatewayFunctions' to be used by controls.</param>
        /// <param name="_eDaliSystem">The specified 'DaliSystem'.</param>
        /// <param name="_daliGroup">The specified 'DaliGroup'.</param>
        public TestDaliGroupViewModel(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup) : 
            base(_log, _gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));
            }
            // Do not allow to destroy (without destructor.)
            m_fDisposed = false;

            m_daliGroup = _daliGroup;
            // The name is read once. DaliGroupName raises no change notification, so a later
            // rename of the group is not shown.
            m_sDaliGroupName = _daliGroup.Name;
            // InitControls must run before RegisterEventHandler. The handlers attach to the read
            // commands created there, and the brightness read command is used without a null
            // check.
            InitControls();
            RegisterEventHandler();
        }
        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (m_fDisposed)
            {
                return;
            }
            // Dispose(true) detaches the event handlers. After that, m_fDisposed makes further
            // calls return at once.
            Dispose(true);
        }

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting resources.
        /// </summary>
        /// <param name="_fDisposing">Flag: Has 'Dispose()' been initiated from the user.</param>
        protected void Dispose(Boolean _fDisposing)
        {
            // 'Dispose(Boolean _fDisposing)' executes in two distinct scenarios.
            // - If '_fDisposing' equals 'true', the method has been called
            //          directly or indirectly by a user's code. Managed and
            //          unmanaged resources can be disposed.
            // - If '_fDisposing' equals 'false', the method has been called
            //          by the runtime from inside the finalizer and you
            //          should not reference other objects. Only unmanaged
            //          resources can be disposed.
            if (m_fDisposed)
            {
                return;
            }
            // With _fDisposing false only the flag is set, and the event handlers stay attached.
            if (_fDisposing)
            {
                // Release disposable objects used by this instance here.
                UnregisterEventHandler();
            }
            // Flag: Has Dispose already been called? 
            m_fDisposed = true;
        }

        /// <summary>
        /// Combines the specified colour and additional white to one instance of 'RgbwColour'.
        /// </summary>
        /// <param name="_nRgbColour">The RGB colour.</param>
        /// <param name="_bAdditionalWhiteValue">The value of additional white.</param>
        private static UInt32 CombineRgbColourAndAdditionalWhite(UInt32 _nRgbColour, Byte _bAdditionalWhiteValue)
        {
            RgbwColour rgbwColour = new RgbwColour(_nRgbColour, _bAdditionalWhiteValue);
            return rgbwColour.RgbwColourValue;
        }

        /// <summary>
        /// Initializes the collection of 'Brightness' items (for combobox).
        /// </summary>
        /// <param name="_colItemsBrightnessValues">The reference of the collection of items (for combobox).</param>
        private void InitCollectionOfBrightnessItems(ref ObservableCollection<IComboBoxImageItemObject> _colItemsBrightnessValues)
        {
            // Assigning through the ref parameter replaces the field with a new collection.
            // ItemsBrightnessValues raises no change notification, so this has to happen before a
            // view binds to it.
            _colItemsBrightnessValues = new ObservableCollection<IComboBoxImageItemObject>();
            var imgSourceSelectedElement = HelperViews.GetImageForSelectedElement();

            double dBrightnessValue = 0.0;
            // 'Brightness' is a value between '0' and '255'.
            for (int i = 0; i <= Byte.MaxValue; i++)
            {
                // The text uses the current culture's decimal separator, so "50.2 %" may appear as
                // "50,2 %".
                String sText = String.Format("{0:F1} %", dBrightnessValue);
                // The content must be a Byte, not the Int32 loop counter, because
                // UpdateActualBrightnessValue and
                // SetSelectedBrightnessValueItemFromBrightnessValue unbox it with a Byte cast.
                // Convert.ToByte cannot overflow here, since the loop stops at Byte.MaxValue.
                Byte byValue = Convert.ToByte(i);
                IComboBoxImageItemObject brightnessItem = new ComboBoxImageItemObject(-1,
                                                                                      imgSourceSelectedElement,
                                                                                      null,
                                                                                      sText,
                                                                                      byValue);
                _colItemsBrightnessValues.Add(brightnessItem);
                // Each step adds 100/255, about 0.392 percent, so item i shows i * 100 / 255 with
                // one decimal. Item 0 is "0.0 %", item 128 is "50.2 %" and item 255 is "100.0 %".
                // The sum accumulates in floating point, and the one-decimal format hides the
                // small rounding drift.
                dBrightnessValue += (100.0 / Byte.MaxValue);
            }
        }

        /// <summary>
        /// Initializes the controls.
        /// </summary>
        private void InitControls()
        {
            InitControlsSwitch();
            InitControlsBrightness();
            EnumDaliGroupType eDaliGroupType = InitControlsColour();
            InitVisibilityOfControls(eDaliGroupType);
        }

        /// <summary>
        /// Initializes the controls for 'AdditionalWhite'.
        /// </summary>
        private void InitControlsAdditionalWhite()
        {
            m_fIsVisibleAdditionalWhite = false;
            m_nActualAdditionalWhite = nDEFAULT_ACTUAL_ADDITIONAL_WHITE;
            // The start white is 255, so the default combined colour is RGB 0x00FFFFFF together
            // with full additional white.
            m_bActualAdditionalWhiteValue = Convert.ToByte(m_nActualAdditionalWhite);
            m_fIsValidAdditionalWhite = true;
        }

        /// <summary>
        /// Initializes the controls for 'Brightness'.
        /// </summary>
        private void InitControlsBrightness()
        {
            m_fSelectionOfBrightnessValuesIsEnabled = true;
            InitCollectionOfBrightnessItems(ref m_colItemsBrightnessValues);
            // With 256 items the index is 255, so the start selection is full brightness (255,
            // shown as "100.0 %").
            Int32 nIndex = m_colItemsBrightnessValues.Count - 1;
            SelectedBrightnessValueItem = (m_colItemsBrightnessValues.Count > nIndex) ?
                                           m_colItemsBrightnessValues.ElementAt(nIndex) : null;
            if (SelectedBrightnessValueItem != null)
            {
                UpdateActualBrightnessValue(SelectedBrightnessValueItem);
            }
            // RegisterEventHandler casts this read command and subscribes to it without a null
            // check, so it must exist for every group type before the constructor registers
            // handlers.
            m_cmdSetDaliGroupBrightness = new CallSetDaliGroupBrightnessCommand(GatewayFunctions, DaliSystem, m_daliGroup);
            m_cmdReadDaliGroupBrightness = new CallReadDaliGroupBrightnessCommand(GatewayFunctions, DaliSystem, m_daliGroup);
        }

        /// <summary>
        /// Initializes the controls for 'Colour'.
        /// </summary>
        private EnumDaliGroupType InitControlsColour()
        {
            EnumDaliGroupType eDaliGroupType = m_daliGroup.GroupType;
            // Only colour temperature, RGB and RGBW groups create colour commands. For Brightness
            // and XyCoordinates those commands stay null, and their properties return null. An
            // undefined group type makes the constructor throw.
            switch (eDaliGroupType)
            {
                case EnumDaliGroupType.Brightness:
                    break;
                case EnumDaliGroupType.BrightnessAndColourTemperature:
                    InitControlsColourTemp();
                    break;
                case EnumDaliGroupType.BrightnessAndRgb:
                    InitControlsRgbAndRgbwColour(EnumColourType.Rgb);
                    break;
                case EnumDaliGroupType.BrightnessAndRgbw:
                    InitControlsRgbAndRgbwColour(EnumColourType.Rgbw);
                    break;
                case EnumDaliGroupType.BrightnessAndXyCoordinates:
                    break;
                default:
                    throw new InvalidEnumArgumentException("eDaliGroupType", (int)eDaliGroupType, typeof(EnumDaliGroupType));
            }
            return eDaliGroupType;
        }

        /// <summary>
        /// Initializes the controls for 'ColourTemp'.
        /// </summary>
        private void InitControlsColourTemp()
        {
            // The flag is only preset here; InitVisibilityOfControls decides whether the controls
            // are shown.
            m_fIsVisibleColourTemp = false;
            m_nActualColourTemp = nDEFAULT_ACTUAL_COLOUR_TEMP;
            // The start temperature is 0 K, the lower end of the 0 to 10000 range.
            m_wActualColourTempValue = Convert.ToUInt16(m_nActualColourTemp);
            m_fIsValidColourTemp = true;
            m_cmdSetDaliGroupColourTemp = new CallSetDaliGroupColourTempCommand(GatewayFunctions, DaliSystem, m_daliGroup);
            m_cmdReadDaliGroupColourTemp = new CallReadDaliGroupColourTempCommand(GatewayFunctions, DaliSystem, m_daliGroup);
        }

        /// <summary>
        /// Initializes the controls for 'Rgb' and 'Rgbw' colour.
        /// </summary>
        /// <param name="_eColourType">The type of colour.</param>
        private void InitControlsRgbAndRgbwColour(EnumColourType _eColourType)
        {
            m_nActualColourValue = nDEFAULT_ACTUAL_COLOUR_VALUE;
            m_cmdSetDaliGroupColour = new CallSetDaliGroupColourCommand(GatewayFunctions, DaliSystem, m_daliGroup, _eColourType);
            m_cmdReadDaliGroupColour = new CallReadDaliGroupColourCommand(GatewayFunctions, DaliSystem, m_daliGroup, _eColourType);
            // RGB groups also set additional white to 255 and valid. So IsValidColour and
            // ActualColourValue always include a white part, although the white controls are shown
            // only for RGBW groups.
            InitControlsRgbColour();
            InitControlsAdditionalWhite();
        }

        /// <summary>
        /// Initializes the controls for 'RgbColour'.
        /// </summary>
        private void InitControlsRgbColour()
        {
            m_fIsVisibleRgbColour = false;
            m_nActualRgbColour = nDEFAULT_ACTUAL_RGB_COLOUR;
            m_fIsValidRgbColour = true;
        }

        /// <summary>
        /// Initializes the controls for 'Switch On' and 'Switch Off'.
        /// </summary>
        private void InitControlsSwitch()
        {
            m_cmdSwitchDaliGroupOn = new CallSwitchDaliGroupCommand(GatewayFunctions, DaliSystem, m_daliGroup, EnumSwitch.On);
            m_cmdSwitchDaliGroupOff = new CallSwitchDaliGroupCommand(GatewayFunctions, DaliSystem, m_daliGroup, EnumSwitch.Off);
        }

        /// <summary>
        /// Initializes the visibility of controls.
        /// </summary>
        /// <param name="_eDaliGroupType">The type of 'DaliGroup'.</param>
        private void InitVisibilityOfControls(EnumDaliGroupType _eDaliGroupType)
        {
            // Hiding everything first leaves each flag false, so only the controls of the group's
            // own type end up visible. These cases must match InitControlsColour, which creates
            // the commands the shown controls bind to.
            HideAllColourControlGearControls();
            switch (_eDaliGroupType)
            {
                case EnumDaliGroupType.Brightness:
                    break;
                case EnumDaliGroupType.BrightnessAndColourTemperature:
                    ShowTunableWhiteControls();
                    break;
                case EnumDaliGroupType.BrightnessAndRgb:
                    ShowRgbColourControls();
                    break;
                case EnumDaliGroupType.BrightnessAndRgbw:
                    ShowRgbwColourControls();
                    break;
                case EnumDaliGroupType.BrightnessAndXyCoordinates:
                    break;
                default:
                    throw new InvalidEnumArgumentException("_eDaliGroupType", (int)_eDaliGroupType, typeof(EnumDaliGroupType));
            }
        }

        /// <summary>
        /// Registers all event handlers.
        /// </summary>
        private void RegisterEventHandler()
        {
            // Removing the handlers first stops a repeated call from subscribing twice. Removing a
            // handler that was never added has no effect.
            UnregisterEventHandler();
            m_gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;
            (m_cmdReadDaliGroupBrightness as CallReadDaliGroupBrightnessCommand).DaliGroupBrightnessReceived +=
                OnTestDaliGroupViewModel_DaliGroupBrightnessReceived;
            // The colour read command exists only for RGB and RGBW groups, and the colour
            // temperature one only for colour temperature groups, hence the null checks.
            if (m_cmdReadDaliGroupColour != null)
            {
                (m_cmdReadDaliGroupColour as CallReadDaliGroupColourCommand).DaliGroupColourReceived +=
                    OnTestDaliGroupViewModel_DaliGroupColourReceived;
            }
            if (m_cmdReadDaliGroupColourTemp != null)
            {
                (m_cmdReadDaliGroupColourTemp as CallReadDaliGroupColourTempCommand).DaliGroupColourTempReceived +=
                    OnTestDaliGroupViewModel_DaliGroupColourTempReceived;
            }
        }

        /// <summary>
        /// Unregisters all event handlers.
        /// </summary>
        private void UnregisterEventHandler()
        {
            m_gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;
            (m_cmdReadDaliGroupBrightness as CallReadDaliGroupBrightnessCommand).DaliGroupBrightnessReceived -=
                OnTestDaliGroupViewModel_DaliGroupBrightnessReceived;
            if (m_cmdReadDaliGroupColour != null)
            {
                (m_cmdReadDaliGroupColour as CallReadDaliGroupColourCommand).DaliGroupColourReceived -=
                    OnTestDaliGroupViewModel_DaliGroupColourReceived;
            }
            if (m_cmdReadDaliGroupColourTemp != null)
            {
                (m_cmdReadDaliGroupColourTemp as CallReadDaliGroupColourTempCommand).DaliGroupColourTempReceived -=
                    OnTestDaliGroupViewModel_DaliGroupColourTempReceived;
            }
        }

        /// <summary>
        /// The event 'GatewayFunctions.FunctionCallIsActiveChanged' is occurred.
        /// </summary>
        private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            // Only the end of a gateway call triggers this.
            // CommandManager.InvalidateRequerySuggested makes WPF query CanExecute of the bound
            // commands again, so their buttons update once the call has finished.
            if (e.IsActive == false)
            {
                // Update states of 'GateImageButton(s)' - '(Can)Execute-proccessing'.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// The event 'DaliGroupBrightnessReceived' is occurred.
        /// </summary>
        private void OnTestDaliGroupViewModel_DaliGroupBrightnessReceived(object sender, DaliGroupBrightnessReceivedEventArgs e)
        {
            Byte bBrightnessValue = e.Brightness;
            SetSelectedBrightnessValueItemFromBrightnessValue(bBrightnessValue);
        }

        /// <summary>
        /// The event 'DaliGroupColourReceived' is occurred.
        /// </summary>
        private void OnTestDaliGroupViewModel_DaliGroupColourReceived(object sender, DaliGroupColourReceivedEventArgs e)
        {
            // The received RGBW value is split into its RGB part and its white byte. Each of the
            // two setters below raises ActualColourValue, so listeners see the combined value
            // change twice: first with the new RGB and the old white.
            RgbwColour rgbwColour = new RgbwColour(e.Colour);
            UInt32 nRgbColourValue = rgbwColour.RgbColourValue;
            Byte bAdditionalWhiteValue = rgbwColour.W;
            SetActualRgbColourFromRgbColourValue(nRgbColourValue);
            SetActualAdditionalWhiteFromWhiteValue(bAdditionalWhiteValue);
        }

        /// <summary>
        /// The event 'DaliGroupColourTempReceived' is occurred.
        /// </summary>
        private void OnTestDaliGroupViewModel_DaliGroupColourTempReceived(object sender, DaliGroupColourTempReceivedEventArgs e)
        {
            UInt16 wColourTempValue = e.ColourTemp;
            SetActualColourTempFromColourTempValue(wColourTempValue);
        }

        /// <summary>
        /// Hides controls of 'ColourControl-Gear'.
        /// </summary>
        private void HideAllColourControlGearControls()
        {
            HideRgbwColourControls();
            HideTunableWhiteControls();
        }

        /// <summary>
        /// Hides the controls for 'Rgbw' colour.
        /// </summary>
        private void HideRgbwColourControls()
        {
            HideRgbColourControls();
            HideAdditionalWhiteControls();
        }

        /// <summary>
        /// Shows the controls for 'Rgbw' colour.
        /// </summary>
        private void ShowRgbwColourControls()
        {
            ShowRgbColourControls();
            ShowAdditionalWhiteControls();
        }

        /// <summary>
        /// Hides the controls for 'Rgb' colour.
        /// </summary>
        private void HideRgbColourControls()
        {
            SetIsVisibleOfRgbColourControls(false);
        }

        /// <summary>
        /// Shows the controls for 'Rgb' colour.
        /// </summary>
        private void ShowRgbColourControls()
        {
            SetIsVisibleOfRgbColourControls(true);
        }

        /// <summary>
        /// Sets if controls for 'Rgb' colour are visible.
        /// </summary>
        private void SetIsVisibleOfRgbColourControls(Boolean _fIsVisible)
        {
            IsVisibleRgbColour = _fIsVisible;
        }

        /// <summary>
        /// Hides the controls for 'AdditionalWhite'.
        /// </summary>
        private void HideAdditionalWhiteControls()
        {
            SetIsVisibleOfAdditionalWhiteControls(false);
        }

        /// <summary>
        /// Shows the controls for 'AdditionalWhite'.
        /// </summary>
        private void ShowAdditionalWhiteControls()
        {
            SetIsVisibleOfAdditionalWhiteControls(true);
        }

        /// <summary>
        /// Sets if controls for 'AdditionalWhite' are visible.
        /// </summary>
        private void SetIsVisibleOfAdditionalWhiteControls(Boolean _fIsVisible)
        {
            IsVisibleAdditionalWhite = _fIsVisible;
        }

        /// <summary>
        /// Hides the controls for 'TunableWhite'.
        /// </summary>
        private void HideTunableWhiteControls()
        {
            SetIsVisibleOfTunableWhiteControls(false);
        }

        /// <summary>
        /// Shows the controls for 'TunableWhite'.
        /// </summary>
        private void ShowTunableWhiteControls()
        {
            SetIsVisibleOfTunableWhiteControls(true);
        }

        /// <summary>
        /// Sets if controls for 'TunableWhite' are visible.
        /// </summary>
        private void SetIsVisibleOfTunableWhiteControls(Boolean _fIsVisible)
        {
            IsVisibleColourTemp = _fIsVisible;
        }

        /// <summary>
        /// Sets the value of actual 'AdditionalWhite' value. The value is taken from specified value of 'White'.
        /// </summary>
        /// <param name="_bWhite">The value of 'White' the value should be taken from.</param>
        private void SetActualAdditionalWhiteFromWhiteValue(Byte _bWhite)
        {
            // Goes through ActualAdditionalWhite, which updates ActualAdditionalWhiteValue and so
            // also announces ActualColourValue.
            ActualAdditionalWhite = Convert.ToInt32(_bWhite);
        }

        /// <summary>
        /// Sets the value of actual 'RgbColour' value. The value is taken from specified value of RGB Colour.
        /// </summary>
        /// <param name="_nRgbColour">The value of RGB Colour the value should be taken from.</param>
        private void SetActualRgbColourFromRgbColourValue(UInt32 _nRgbColour)
        {
            ActualRgbColour = _nRgbColour;
        }

        /// <summary>
        /// Sets the value of actual 'ColourTemp' value. The value is taken from specified value of 'ColourTemp'.
        /// </summary>
        /// <param name="_wColourTemp">The value of 'ColourTemp' the value should be taken from.</param>
        private void SetActualColourTempFromColourTempValue(UInt16 _wColourTemp)
        {
            // The received temperature is taken as is, without limiting it to
            // ColourTempMinValue..ColourTempMaxValue (0 to 10000). The setter then updates
            // ActualColourTempValue.
            ActualColourTemp = Convert.ToInt32(_wColourTemp);
        }

        /// <summary>
        /// Sets the value of selected 'Brightness' item. The item is taken from specified value of 'Brightness'.
        /// </summary>
        /// <param name="_bBrightness">The value of 'Brightness' the item should be taken from.</param>
        private void SetSelectedBrightnessValueItemFromBrightnessValue(Byte _bBrightness)
        {
            foreach (IComboBoxImageItemObject item in m_colItemsBrightnessValues)
            {
                // The cast unboxes Content and works only because InitCollectionOfBrightnessItems
                // stores a boxed Byte. Content of any other type throws InvalidCastException here,
                // even an Int32 holding the same number. The built collection has an item for
                // every byte from 0 to 255, so a received brightness finds its item. If the
                // collection was replaced and holds no match, the selection stays as it was.
                if ((Byte)item.Content == _bBrightness)
                {
                    SelectedBrightnessValueItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Updates the 'AdditionalWhite-Value'.
        /// </summary>
        /// <param name="_nWhite">The actual 'AdditionalWhite-Value'.</param>
        private void UpdateActualAdditionalWhiteValue(Int32 _nWhite)
        {
            // Outside a checked context the cast keeps only the low byte. 255 stays 255, but 256
            // becomes 0 and 300 becomes 44. The intended range is AdditionalWhiteMinValue to
            // AdditionalWhiteMaxValue, 0 to 255.
            ActualAdditionalWhiteValue = (Byte)_nWhite;
        }

        /// <summary>
        /// Updates the 'Brightness-Value'.
        /// </summary>
        /// <param name="_item">The actual selected item.</param>
        private void UpdateActualBrightnessValue(IComboBoxImageItemObject _item)
        {
            // _item must be non-null and carry a boxed Byte, as built by
            // InitCollectionOfBrightnessItems.
            ActualBrightnessValue = (Byte)_item.Content;
        }

        /// <summary>
        /// Updates the 'ColourTemp-Value'.
        /// </summary>
        /// <param name="_nActualColourTemp">The actual 'ColourTemp-Value'.</param>
        private void UpdateActualColourTempValue(Int32 _nActualColourTemp)
        {
            // Outside a checked context the cast keeps the low 16 bits. The range 0 to 10000 fits
            // in UInt16 (maximum 65535), whereas 70000 would become 4464.
            ActualColourTempValue = (UInt16)_nActualColourTemp;
        }
    }
}
