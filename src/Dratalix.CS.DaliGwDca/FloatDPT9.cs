namespace Dratalix.CS.DaliGwDca
{
    using System;

    /// <summary>
    /// The class <see cref="FloatDPT9" /> defines a float as a <b>EIS5</b> (<b>DPT9</b>) value.
    /// </summary>
    public class FloatDPT9
    {
        /// <summary>
        /// Only the Single is stored. The 16-bit code is built from it again on every read of
        /// DPT9Value.
        /// </summary>
        private float m_floatValue = 0.0f;
    
        /// <summary>
        /// Gets or sets a Float (IEEE encoding) value.
        /// </summary>
        /// <value>
        /// The value as <see cref="Single"/>.
        /// </value>
        public float FloatValue
        {
            get
            {
                return this.m_floatValue;
            }

            set
            {
                this.m_floatValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a <b>EIS5</b> (<b>DPT9</b>) value.
        /// </summary>
        /// <value>
        /// The value as <see cref="UInt16"/>.
        /// </value>
        public UInt16 DPT9Value
        {
            // Encoding always picks the smallest exponent that fits, so a set-then-get can return
            // a different code for the same value: 0x0864 (m = 100, e = 1, 2.0) reads back as
            // 0x00C8 (m = 200, e = 0).
            get
            {
                return DPT9_Encode(this.m_floatValue);
            }

            set
            {
                this.m_floatValue = DPT9_Decode(value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatDPT9"/> class.
        /// </summary>
        public FloatDPT9() : this((UInt16)0)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FloatDPT9"/> class.
        /// For copy ctor
        /// </summary>
        ///  <param name="_floatDPT9">The value as <see cref="FloatDPT9"/>.</param>
        public FloatDPT9(FloatDPT9 _floatDPT9) : this (_floatDPT9.FloatValue)
        {
        }

          /// <summary>
        /// Initializes a new instance of the <see cref="FloatDPT9"/> class.
        /// </summary>
        ///  <param name="_f32Value">The value as <see cref="Single"/>.</param>
        public FloatDPT9(Single _f32Value)
        {
            this.m_floatValue = _f32Value;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="FloatDPT9"/> class.
        /// </summary>
        /// <param name="_u16EIS5Value">The value as <see cref="UInt16"/>.</param>
        public FloatDPT9(UInt16 _u16EIS5Value)
        {
            this.m_floatValue = DPT9_Decode(_u16EIS5Value);
        }

        /// <summary>
        /// Calculates an IEEE float (32 Bit) value from the provided 16 Bit EIS5 (DPT 9) value.
        /// 0000.0mmm.mmme.eeee -> +/-(0,01*m)*2^e.
        /// </summary>
        /// <param name="_u16Eis5Value">The 2 byte DPT9 value to convert as <see cref="UInt16"/>.</param>
        /// <returns>Returns the calculated IEEE value.</returns>
        private float DPT9_Decode(UInt16 _u16Eis5Value)
        {
            // Unlimited: this overload never clamps the result.
            return DPT9_Decode(_u16Eis5Value, false);
        }

        /// <summary>
        /// Calculates an IEEE float (32 Bit) value from the provided 16 Bit EIS5 (DPT 9) value.
        /// 0000.0mmm.mmme.eeee -> +/-(0,01*m)*2^e.
        /// </summary>
        /// <param name="_u16Eis5Value">The 2 byte DPT9 value to convert as <see cref="UInt16"/>.</param>
        /// <param name="_fLimit">if set to <c>true</c> the method DPT9_Decode limited the results to the (maximum) borders of the given DbValue for DALI.</param>
        /// <returns>Returns the calculated IEEE value as <see cref="float"/>.</returns>
        private float DPT9_Decode(UInt16 _u16Eis5Value, bool _fLimit)
        {
            double floatValue = 0;

            // Bit 15 is the sign. The 11 mantissa bits then form a 12-bit two's complement number,
            // e.g. 0x87FF gives -2048 + 2047 = -1.
            if ((_u16Eis5Value & 0x8000) == 0x0000)
            {
                floatValue = (_u16Eis5Value & 0x07FF);
            }
            else
            {
                floatValue = -2048 + (_u16Eis5Value & 0x07FF);
            }

            // Bits 11 to 14 are the exponent. Example: 0x0C1A has m = 1050, e = 1, giving 10.50 *
            // 2 = 21.0. The product is rounded to Single before the power-of-two scaling.
            floatValue = (float)(floatValue * 0.01) * Math.Pow(2, ((_u16Eis5Value >> 11) & 0x0f));

            if (_fLimit)
            {
                if (floatValue < -99.9)
                {
                    floatValue = 99.9;
                }
                else if (floatValue > 99.9)
                {
                    floatValue = 99.9;
                }
            }

            return (float)floatValue;
        }

        /// <summary>
        /// Convert a float value into a 16Bit float value.
        /// </summary>
        /// <param name="_ftIEEE">IEE Value.</param>
        /// <returns>Returns the converted IEEE value as <see cref="UInt16"/>.</returns>
        private UInt16 DPT9_Encode(float _ftIEEE)
        {
            long lMantisse = 0;
            bool fNegative = false;
            UInt16 u16Exponent = 0;
            UInt16 u16EisValue = 0;

            // The mantissa is counted in hundredths. The 0.3 offset is applied away from zero
            // before the cast truncates toward zero, so a remainder of 0.7 hundredth or more is
            // carried up and a smaller one is dropped.
            fNegative = _ftIEEE < 0;
            if (fNegative)
            {
                lMantisse = (Int64)(100.0 * _ftIEEE - 0.3);
                u16Exponent = 0;
                // Halve until the mantissa fits the 12-bit range -2048..2047, adding one exponent
                // step per halving. Each halving drops the lowest bit, so precision is 0.01 * 2^e.
                while (lMantisse < -0x800)
                {
                    lMantisse /= 2;
                    u16Exponent++;
                }
            }
            else
            {
                lMantisse = (Int64)(100.0 * _ftIEEE + 0.3);
                u16Exponent = 0;
                // Example: 21.0 gives 2100, which exceeds 2047, so one halving yields m = 1050, e
                // = 1.
                while (lMantisse > 0x7FF)
                {
                    lMantisse /= 2;
                    u16Exponent++;
                }
            }

            // For a negative mantissa the cast keeps the two's complement low bits. Masking to 11
            // bits and setting bit 15 gives the form Decode reads, e.g. -1 becomes 0x87FF.
            u16EisValue = (UInt16)(lMantisse);
            u16EisValue &= 0x7FF;
            if (fNegative)
            {
                u16EisValue |= 0x8000;
            }

            // For 21.0 this gives 0x0800 | 0x041A = 0x0C1A, which decodes back to 21.0.
            u16EisValue |= (UInt16)(u16Exponent << 11);

            return u16EisValue;
        }

        /// <summary>
        /// Converts a <see cref="UInt16"/> DPT9 value to a Float.
        /// </summary>
        /// <param name="_dPT9Value">The <see cref="UInt16" /> DPT9 value to convert.</param>
        /// <returns>Returns a <see cref="Single"/> (Float) value.</returns>
        public static Single DPT9ToFloat(UInt16 _dPT9Value)
        {
            return new FloatDPT9(_dPT9Value).FloatValue;
        }

        /// <summary>
        /// Converts a <see cref="UInt16"/>? DPT9 value to a <see cref="Single"/>?.
        /// </summary>
        /// <param name="_dPT9Value">The <see cref="UInt16" />? DPT9 value to convert.</param>
        /// <returns>Returns a <see cref="Single"/>? (Float) value.</returns>
        public static Single? DPT9ToFloat(UInt16? _dPT9Value)
        {
            // A null code maps to null, not to 0.0.
            if (!_dPT9Value.HasValue)
            {
                return null;
            }

            return FloatDPT9.DPT9ToFloat(_dPT9Value.Value);
        }

        /// <summary>
        /// Converts a <see cref="Single"/> (Float) value to a <b>DPT9</b> (<see cref="UInt16"/>) value.
        /// </summary>
        /// <param name="_floatValue">The <see cref="Single"/> (Float) value to convert.</param>
        /// <returns>Returns a <see cref="UInt16"/> <b>DPT9</b> value.</returns>
        public static UInt16 FloatToDPT9(Single _floatValue)
        {
            return new FloatDPT9(_floatValue).DPT9Value;
        }

        /// <summary>
        /// Converts a <see cref="Single"/>? (Float) value to a <b>DPT9</b> (<see cref="UInt16"/>)? value.
        /// </summary>
        /// <param name="_floatValue">The <see cref="Single"/>? (Float) value to convert.</param>
        /// <returns>Returns a <see cref="UInt16"/>? <b>DPT9</b> value.</returns>
        public static UInt16? FloatToDPT9(Single? _floatValue)
        {
            // A null value maps to null, not to code 0.
            if (!_floatValue.HasValue)
            {
                return null;
            }

            return FloatDPT9.FloatToDPT9(_floatValue.Value);
        }
    }
}
