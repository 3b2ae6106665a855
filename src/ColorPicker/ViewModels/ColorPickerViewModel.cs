/*
 * Keeps a color picker's display state in step with a ColorPickerModel that it creates and owns.
 * It subscribes to the model's PropertyChanged event. Whenever the model reports a Color change,
 * it rebuilds the swatch brush, picks a black or white text brush by contrast, and refreshes the
 * hex color code. The constructor fills these same fields directly, so no notifications are raised
 * during construction. Opening the drop-down goes through a RelayCommand whose CanExecute, and the
 * click handler itself, both depend on CanBeApplyed.
 */
using Dratalix.CS.Controls.ColorPicker.Extensions;
using Dratalix.CS.Controls.ColorPicker.Models;
using Mvvm.Framework;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using Dratalix.CS.Controls.ColorPicker.Utilities;

namespace Dratalix.CS.Controls.ColorPicker.ViewModels
{
    public class ColorPickerViewModel: ViewModelBase
    {
        #region Constants

        public const bool fDEFAULT_CAN_BE_APPLYED = true;
        /// <summary>
        /// Property names are taken with nameof so they stay correct when properties are renamed
        /// and can be shared with RaisePropertyChanged.
        /// </summary>
        public const string sPROPERTY_NAME_CURRENT_COLOR = nameof(CurrentColor);
        public const string sPROPERTY_NAME_CAN_BE_APPLYED = nameof(CanBeApplyed);

        #endregion

        #region Member

        /// <summary>
        /// Created in the constructor and never replaced; it holds the only copy of the color, so
        /// CurrentColor reads and writes through it.
        /// </summary>
        private readonly ColorPickerModel   m_model;

        private bool                        m_fPopupIsOpen;
        private bool                        m_fIsEditModeActive;
        private Brush                       m_brCurrentColor;
        private Brush                       m_brTextColor;
        private string                      m_sCurrentColorCode;
        private bool                        m_fCanBeApplyed;

        #endregion

        #region Properties
        
        public IColorPicker Model
        {
            get
            {
                return m_model;
            }
        }

        public bool CanBeApplyed
        {
            get
            {
                return m_fCanBeApplyed;
            }
            set
            {
                if (m_fCanBeApplyed != value)
                {
                    m_fCanBeApplyed = value;
                    RaisePropertyChanged(sPROPERTY_NAME_CAN_BE_APPLYED);
                }
            }
        }

        /// <summary>
        /// The setter only writes the model and raises CurrentColor. The dependent brushes and code
        /// are refreshed through the model's PropertyChanged for Color, not here.
        /// </summary>
        public Color CurrentColor
        {
            get
            {
                return m_model.Color;
            }

            set
            {
                if (m_model.Color != value)
                {
                    m_model.Color = value;
                    RaisePropertyChanged(sPROPERTY_NAME_CURRENT_COLOR);
                }
            }
        }

        /// <summary>
        /// The brush comparison is by reference, and each refresh creates a new SolidColorBrush, so
        /// a refresh always raises a notification even for an identical color.
        /// </summary>
        public Brush CurrentColorBrush
        {
            get
            {
                return m_brCurrentColor;
            }
            set
            {
                if (m_brCurrentColor != value)
                {
                    m_brCurrentColor = value;
                    RaisePropertyChanged(nameof(CurrentColorBrush));
                }
            }
        }

        public string CurrentColorCode
        {
            get
            {
                return m_sCurrentColorCode;
            }
            set
            {
                if (m_sCurrentColorCode != value)
                {
                    m_sCurrentColorCode = value;
                    RaisePropertyChanged(nameof(CurrentColorCode));
                }
            }
        }

        public bool IsEditModeActive
        {
            get
            {
                return m_fIsEditModeActive;
            }
            set
            {
                if (m_fIsEditModeActive != value)
                {
                    m_fIsEditModeActive = value;
                    RaisePropertyChanged(nameof(IsEditModeActive));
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
                    RaisePropertyChanged(nameof(PopupIsOpen));
                }
            }
        }

        public Brush TextColorBrush
        {
            get
            {
                return m_brTextColor;
            }
            set
            {
                if (m_brTextColor != value)
                {
                    m_brTextColor = value;
                    RaisePropertyChanged(nameof(TextColorBrush));
                }
            }
        }

        /// <summary>
        /// Fixed text showing the hex range from black to white; it does not depend on the current
        /// color.
        /// </summary>
        public string ToolTipBtnOpenDropDown
        {
            get
            {
                return "#000000 ... #FFFFFF";
            }
        }

        #endregion

        #region Commands

        public ICommand CommandBtnOpenDropDown
        {
            get; private set;
        }

        #endregion

        #region Construaction

        public ColorPickerViewModel()
            : base()
        {
            m_model = new ColorPickerModel();
            m_model.PropertyChanged += OnPropertyChanged;

            // These steps match RefreshColorDependendProperties but assign fields, because the
            // constructor has no listeners to notify.
            m_brTextColor       = GetTextColorBrushFromBackgroundColor(m_model.Color);
            m_brCurrentColor    = new SolidColorBrush(m_model.Color);
            m_sCurrentColorCode = GetColorCode(m_model.Color);

            m_fPopupIsOpen      = false;
            m_fIsEditModeActive = false;
            m_fCanBeApplyed     = fDEFAULT_CAN_BE_APPLYED;

            // CanExecute reads CanBeApplyed at query time, so the command's enabled state follows
            // that property.
            CommandBtnOpenDropDown = new RelayCommand(
                (exec) =>
                {
                    OnOpenDropDown_Clicked();
                },
                (can) =>
                {
                    return CanBeApplyed;
                });
        }

        #endregion

        #region Implementation

        private static string GetColorCode(Color _cl)
        {
            return _cl.ToRgbHexString();
        }

        /// <summary>
        /// Black text is kept when ColorUtil.CalcContrast against the background is at least 6;
        /// otherwise white is used.
        /// </summary>
        private Brush GetTextColorBrushFromBackgroundColor(Color _clBackground)
        {
            Color cWhite = Colors.White;
            Color cText = Colors.Black;

            if (ColorUtil.CalcContrast(cText, _clBackground) < 6)
            {
                cText = cWhite;
            }

            return (new SolidColorBrush(cText));
        }

        private void OnOpenDropDown_Clicked()
        {
            // The same check is repeated here, so a direct execution while CanBeApplyed is false
            // leaves the popup closed.
            if (CanBeApplyed)
            {
                PopupIsOpen = true;
            }
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshPropertyDependencies(e.PropertyName);
        }

        private void RefreshPropertyDependencies(string _sPropertyName)
        {
            // Only the model's Color property triggers a refresh; notifications for any other
            // model property are ignored.
            if (_sPropertyName == nameof(ColorPickerModel.Color))
            {
                RefreshColorDependendProperties();
            }
        }

        private void RefreshColorDependendProperties()
        {
            Color clColor = m_model.Color;

            TextColorBrush = GetTextColorBrushFromBackgroundColor(clColor);
            CurrentColorBrush = new SolidColorBrush(clColor);

            // The code string is left alone while edit mode is active, so text being edited is not
            // replaced by the model's formatted value.
            if (!IsEditModeActive)
            {
                CurrentColorCode = GetColorCode(clColor);
            }
        }

        /// <summary>
        /// Every notification in this class goes through here, with this instance as the sender
        /// passed to the base NotifyPropertyChanged.
        /// </summary>
        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(
                this,
                new PropertyChangedEventArgs(_sPropertyName));
        }

        #endregion
    }
}
