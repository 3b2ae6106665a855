/*
 * Holds one color for a color picker and reports changes to it. The Color setter and both
 * constructors go through SetColor, which stores a new value and raises a property-changed
 * notification only when the value differs.
 */
using Mvvm.Framework;
using System.ComponentModel;
using System.Windows.Media;

namespace Dratalix.CS.Controls.ColorPicker.Models
{
    public class ColorPickerModel: Modifyable, IColorPicker
    {
        #region Constants

        private static readonly Color   clDEFAULT = Colors.White;

        /// <summary>
        /// Passed as the changed-property name, so it must stay equal to the Color property's name
        /// for listeners to match it.
        /// </summary>
        public const string             sPROPERTY_NAME_COLOR = "Color";

        #endregion

        #region Member

        private Color                   m_clColor;

        #endregion

        #region Properties

        public Color Color
        {
            get
            {
                return m_clColor;
            }
            set
            {
                SetColor(value);
            }
        }

        #endregion

        #region Construction
        
        public ColorPickerModel()
            : this(clDEFAULT)
        {
        }

        public ColorPickerModel(Color _clColor)
            : base()
        {
            // SetColor is used instead of assigning the field, so construction also raises a Color
            // notification unless the passed color equals the field's default value.
            SetColor(_clColor);
        }

        #endregion

        #region Implementation
        
        private void SetColor(Color _clColor)
        {
            // Equal values are skipped, so assigning the current color again raises no
            // notification.
            if (_clColor != m_clColor)
            {
                m_clColor = _clColor;
                RaisePropertyChanged(sPROPERTY_NAME_COLOR);
            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(
                this,
                new PropertyChangedEventArgs(_sPropertyName));
        }

        #endregion
    }
}
