/*
 * Holds an integer value with an inclusive range and a unit label, and raises change notifications
 * through the Modifyable base. The Value setter throws when the new value is outside the range,
 * while the MinValue and MaxValue setters silently ignore a bound that would cross the other.
 * Constructors and the Init methods assign fields directly, with no range checks and no
 * notifications.
 */
using Mvvm.Framework;


namespace Dratalix.CS.Controls.SpinBox.Models
{
    public class SpinBoxModel : Modifyable, ISpinBox
    {
        #region Defaults
        public const int nDEFAULT_VALUE     = 0;
        public const int nDEFAULT_MIN_VALUE = 0;
        public const int nDEFAULT_MAX_VALUE = 100;

        public static readonly string sDEFAULT_UNIT = "%";
        #endregion

        private int m_nValue;

        private int m_nMinValue;
        private int m_nMaxValue;

        private string m_sUnit;


        public int Value
        {
            get
            {
                return m_nValue;
            }
            set
            {
                // Reassigning the current value returns early, so it is neither checked nor
                // notified, even if a later bound change has left it out of range.
                if (m_nValue != value)
                {
                    if (ValueMatchRange(value))
                    {
                        m_nValue = value;

                        RaisePropertyChanged("Value");
                    }
                    else
                    {
                        // The message is the allowed range; with the defaults it reads "0 ...
                        // 100", and N0 adds group separators, e.g. 1000 shows as "1,000" under an
                        // English culture.
                        throw new System.Exception($"{m_nMinValue:N0} ... {m_nMaxValue:N0}");
                    }
                }
            }
        }

        public int MinValue
        {
            get { return m_nMinValue; }

            set
            {
                // With bounds 0..100, setting MinValue to 150 is dropped without notice. Moving a
                // bound does not adjust Value.
                if ((m_nMinValue != value) && (value <= m_nMaxValue))
                {
                    m_nMinValue = value;
                    RaisePropertyChanged("MinValue");
                }
            }
        }

        public int MaxValue
        {
            get { return m_nMaxValue; }

            set
            {
                // The same rule applies from the other side: with bounds 0..100, setting MaxValue
                // to -5 is ignored.
                if ((m_nMaxValue != value) && (value >= m_nMinValue))
                {
                    m_nMaxValue = value;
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
        public SpinBoxModel() : this(nDEFAULT_VALUE, nDEFAULT_MIN_VALUE, nDEFAULT_MAX_VALUE, sDEFAULT_UNIT)
        {
        }

        /// <summary>
        /// The arguments are stored as given, so a minimum above the maximum or a value outside the
        /// range is accepted here.
        /// </summary>
        public SpinBoxModel(int _nValue, int _nMinValue, int _nMaxValue, string _sUnit)
        {
            m_nValue = _nValue;

            m_nMinValue = _nMinValue;
            m_nMaxValue = _nMaxValue;

            m_sUnit = _sUnit;
        }


        /// <summary>
        /// These setters skip both the range check and the notification, so listeners are not told
        /// about the change.
        /// </summary>
        public void InitValue(int _nValue)
        {
            m_nValue = _nValue;
        }

        public void InitMinValue(int _nValue)
        {
            m_nMinValue = _nValue;
        }

        public void InitMaxValue(int _nValue)
        {
            m_nMaxValue = _nValue;
        }

        public bool IsValidValue(int _nValue)
        {
            bool fIsValidValue = false;

            if (ValueMatchRange(_nValue))
            {
                fIsValidValue = true;
            }

            return fIsValidValue;
        }

        /// <summary>
        /// Both ends are inclusive; with 0..100, the values 0 and 100 pass and 101 fails.
        /// </summary>
        private bool ValueMatchRange(int _nValue)
        {
            bool fValue = false;

            if ((_nValue >= m_nMinValue) && (_nValue <= m_nMaxValue))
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
