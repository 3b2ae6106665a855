/*
 * Holds the value, range and unit of a slider box and announces changes through the
 * PropertyChanged event of Modifyable, raised here by RaisePropertyChanged. The property setters
 * keep Value within MinValue to MaxValue, both inclusive, and keep MinValue no greater than
 * MaxValue. The Init methods set the fields directly, with no checks and no notifications. A new
 * model starts at value 0 in the range 0 to 100 with unit "%".
 */
using Mvvm.Framework;


namespace Dratalix.CS.Controls.SliderBox.Models
{
    public class SliderBoxModel : Modifyable, ISliderBox
    {
        #region Defaults
        public const double dDEFAULT_VALUE     = 0d;
        public const double dDEFAULT_MIN_VALUE = 0d;
        public const double dDEFAULT_MAX_VALUE = 100d;

        public static readonly string sDEFAULT_UNIT = "%";
        #endregion

        private double m_dValue;

        private double m_dMinValue;
        private double m_dMaxValue;

        private string m_sUnit;


        public double Value
        {
            get
            {
                return m_dValue;
            }
            set
            {
                // An unchanged value returns before the range check, so assigning the current
                // value again neither raises nor throws. With the range 0 to 100, 50 is stored and
                // 'Value' is raised. 150 or NaN throws an Exception whose message is the range
                // written with no decimals, e.g. "0 ... 100".
                if (m_dValue != value)
                {
                    if (ValueMatchRange(value))
                    {
                        m_dValue = value;

                        RaisePropertyChanged("Value");
                    }
                    else
                    {
                        throw new System.Exception($"{m_dMinValue:N0} ... {m_dMaxValue:N0}");
                    }
                }
            }
        }

        public double MinValue
        {
            get { return m_dMinValue; }

            set
            {
                // A minimum above the current maximum is ignored without notice, e.g. 120 with a
                // maximum of 100. Value is not checked again against the new range.
                if ((m_dMinValue != value) && (value <= m_dMaxValue))
                {
                    m_dMinValue = value;
                    RaisePropertyChanged("MinValue");
                }
            }
        }

        public double MaxValue
        {
            get { return m_dMaxValue; }

            set
            {
                if ((m_dMaxValue != value) && (value >= m_dMinValue))
                {
                    m_dMaxValue = value;
                    RaisePropertyChanged("MaxValue");
                }
            }
        }

        public string Unit
        {
            get { return m_sUnit; }

            set
            {
                if (m_sUnit != value)
                {
                    m_sUnit = value;
                    RaisePropertyChanged("Unit");
                }
            }
        }


        //
        // Constructor
        //
        public SliderBoxModel()
        {
            m_dValue = dDEFAULT_VALUE;

            m_dMinValue = dDEFAULT_MIN_VALUE;
            m_dMaxValue = dDEFAULT_MAX_VALUE;

            m_sUnit = sDEFAULT_UNIT;
        }


        /// <summary>
        /// Sets the field with no range check and no PropertyChanged, unlike the Value setter.
        /// </summary>
        public void InitValue(double _dValue)
        {
            m_dValue = _dValue;
        }

        public void InitMinValue(double _dValue)
        {
            m_dMinValue = _dValue;
        }

        public void InitMaxValue(double _dValue)
        {
            m_dMaxValue = _dValue;
        }

        public bool IsValidValue(double _dValue)
        {
            bool fIsValidValue = false;

            if (ValueMatchRange(_dValue))
            {
                fIsValidValue = true;
            }

            return fIsValidValue;
        }

        private bool ValueMatchRange(double _dValue)
        {
            bool fValue = false;

            if ((_dValue >= m_dMinValue) && (_dValue <= m_dMaxValue))
            {
                fValue = true;
            }

            return fValue;
        }


        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
