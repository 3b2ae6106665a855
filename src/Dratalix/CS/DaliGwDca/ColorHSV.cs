/*
 * Holds a color as hue, saturation and value, and keeps each one in range when it is set through
 * its property. Hue is clamped only at 360, because UInt16 cannot go below zero. Saturation and
 * value are clamped to 0.0 to 1.0. The default and copy constructors both pass through the
 * three-argument constructor, which writes the fields without clamping.
 */
using System;
using System.Windows.Media;

namespace Dratalix.CS.DaliGwDca {

    /// <summary>
    /// ColorHSV
    /// Color als HSV
    /// https://de.wikipedia.org/wiki/HSV-Farbraum
    /// https://de.wikipedia.org/wiki/HSL-Farbraum
    /// </summary>
    public class ColorHSV {
        /// <summary>
        /// Inclusive limits that the Saturation setter clamps against. The default constructor also
        /// uses the minimum as its starting saturation.
        /// </summary>
        private static readonly decimal nMIN_SATURATION = 0.0M;
        private static readonly decimal nMAX_SATURATION = 1.0M;

        /// <summary>
        /// Inclusive limits for the Value setter, applied the same way as the saturation limits.
        /// </summary>
        private static readonly decimal nMIN_VALUE = 0.0M;
        private static readonly decimal nMAX_VALUE = 1.0M;

        /// <summary>
        /// Only nMAX_HUE takes part in clamping. nMIN_HUE serves as the default constructor's hue.
        /// </summary>
        private const UInt16 nMIN_HUE = 0;
        private const UInt16 nMAX_HUE = 360;

        private UInt16 m_hue; // 0-360
        private decimal m_saturation; // 0.000 - 1.000
        private decimal m_value;      // 0.000 - 1.000

        /// <summary>
        /// Hue
        /// 0-360
        /// </summary>
        public UInt16 Hue {
            get {
                return m_hue;
            }
            set {
                // An input above 360 is stored as 360; for example, 400 becomes 360. An input of
                // 360 or less is stored unchanged.
                m_hue = value > nMAX_HUE ? nMAX_HUE : value;
            }
        }

        /// <summary>
        /// Saturation
        /// 0.000 - 1.000
        /// </summary>
        public decimal Saturation {
            get {
                return m_saturation;
            }
            set {
                // An input of -0.2M is stored as 0.0M, 1.5M is stored as 1.0M, and 0.5M is kept as
                // given.
                if (value < nMIN_SATURATION) {
                    m_saturation = nMIN_SATURATION;
                }
                else if (value > nMAX_SATURATION) {
                    m_saturation = nMAX_SATURATION;
                }
                else {
                    m_saturation = value;
                }
            }
        }

        /// <summary>
        /// Value
        /// 0.000 - 1.000
        /// </summary>
        public decimal Value {
            get {
                return m_value;
            }
            set {
                // Clamps the same way as Saturation: below 0.0M becomes 0.0M, and above 1.0M
                // becomes 1.0M.
                if (value < nMIN_VALUE) {
                    m_value = nMIN_VALUE;
                }
                else if (value > nMAX_VALUE) {
                    m_value = nMAX_VALUE;
                }
                else {
                    m_value = value;
                }
            }
        }

        /// <summary>
        /// ColorHSV
        /// Konstruktor
        /// </summary>
        public ColorHSV()
            : this(nMIN_HUE, nMIN_SATURATION, nMIN_VALUE) {
        }

        /// <summary>
        /// ColorHSV
        /// Copy-Konstruktor
        /// </summary>
        /// <param name="_colorHSV">ColorHSV</param>
        public ColorHSV(ColorHSV _colorHSV)
            : this(_colorHSV.Hue, _colorHSV.Saturation, _colorHSV.Value) {
        }

        /// <summary>
        /// ColorHSV
        /// Konstruktor
        /// </summary>
        /// <param name="_hue">Hue</param>
        /// <param name="_saturation">Saturation</param>
        /// <param name="_value">Value</param>
        public ColorHSV(UInt16 _hue, decimal _saturation, decimal _value) {
            // Because the fields are set directly, new ColorHSV(400, 2M, 0.5M) keeps hue 400 and
            // saturation 2M until the properties are assigned.
            m_hue = _hue;
            m_saturation = _saturation;
            m_value = _value;
        }

        /// <summary>
        /// ColorHSV
        /// </summary>
        /// <param name="_color"></param>
        public ColorHSV(Color _color) {
        }

        /// <summary>
        /// ToColor
        /// </summary>
        /// <returns></returns>
        public Color ToColor() {
            Color color = new Color();

            return color;
        }
    }
}
