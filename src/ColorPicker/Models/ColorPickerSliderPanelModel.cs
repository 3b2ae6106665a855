/*
 * Holds the text, title and numeric value shown by one color-picker slider panel. Each property
 * setter stores a changed value and raises a notification carrying the matching name constant.
 * Equal values are ignored.
 */
using Mvvm.Framework;
using System.ComponentModel;

namespace Dratalix.CS.Controls.ColorPicker.Models
{
    public class ColorPickerSliderPanelModel : Modifyable, IColorPickerSliderPanel
    {
        #region Constants

        /// <summary>
        /// Each name constant must match its property's name exactly, because listeners identify
        /// the changed property by this string.
        /// </summary>
        public const string sPROPERTY_NAME_TEXT = "Text";
        public const string sPROPERTY_NAME_TITLE = "Title";
        public const string sPROPERTY_NAME_VALUE = "Value";

        #endregion

        #region Member

        private string  m_sText;
        private string  m_sTitle;
        private double  m_dValue;

        #endregion

        #region Properties

        public string Text
        {
            get
            {
                return m_sText;
            }
            set
            {
                // String inequality compares contents, so the same text in a new instance raises
                // nothing, while null and empty count as different.
                if (value != m_sText)
                {
                    m_sText = value;
                    RaisePropertyChanged(sPROPERTY_NAME_TEXT);
                }
            }
        }

        public string Title
        {
            get
            {
                return m_sTitle;
            }
            set
            {
                if (value != m_sTitle)
                {
                    m_sTitle = value;
                    RaisePropertyChanged(sPROPERTY_NAME_TITLE);
                }
            }
        }

        public double Value
        {
            get
            {
                return m_dValue;
            }

            set
            {
                // Double inequality treats NaN as never equal to itself, so assigning NaN raises a
                // notification every time.
                if (value != m_dValue)
                {
                    m_dValue = value;
                    RaisePropertyChanged(sPROPERTY_NAME_VALUE);
                }
            }
        }

        #endregion

        #region Construction

        public ColorPickerSliderPanelModel()
            : base()
        {
            // The fields are set directly rather than through the setters, so construction raises
            // no notifications, and Text and Title start empty rather than null.
            m_sText     = string.Empty;
            m_sTitle    = string.Empty;
            m_dValue    = 0.0;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Wraps the property name in event arguments and passes this instance as the sender to the
        /// inherited NotifyPropertyChanged.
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
