/*
 * Holds the state of an integer spin box. Value, MinValue, MaxValue and Unit live in a
 * SpinBoxModel created in the constructor, while the step width, the read-only flag and the
 * CanBeApplyed validity flag are kept in this class. Increase and Decrease first snap the current
 * value onto the grid of step multiples and then move one step, guarded against the range by
 * CanIncrease and CanDecrease. Setters raise PropertyChanged only when the value really changes,
 * and every PropertyChanged from the model is forwarded under the same name. The Init methods
 * write to the model without going through the setters.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Dratalix.CS.Controls.SpinBox.Models;
using Mvvm.Framework;


namespace Dratalix.CS.Controls.SpinBox.ViewModels
{
    public class SpinBoxViewModel : ViewModelBase, ISpinBoxViewModel, IModifyable
    {
        #region Defaults
        public const int nDEFAULT_STEP_WIDTH = 1;

        public const bool fDEFAULT_CAN_BE_APPLYED = true;
        public const bool fDEFAULT_IS_READ_ONLY = false;
        #endregion

        #region PropertyNames
        public const string sPROPERTY_NAME_VALUE                = "Value";
        public const string sPROPERTY_NAME_CAN_BE_APPLYED       = "CanBeApplyed";
        #endregion

        #region ExceptionMessages
        private const string sINCORRECT_FUNCTION_CALL = "Incorrect function call.";
        /// <summary>
        /// This is the format of the exception thrown when the model is missing; {0} receives the
        /// field name.
        /// </summary>
        public const string sFORMAT_INVALID_OPERATION_NULL_EXCEPTION = sINCORRECT_FUNCTION_CALL + " ['{0}' is 'null', but it must be initialized before]";
        #endregion

        /// <summary>
        /// The field is declared as the interface but is always created as a SpinBoxModel. The
        /// Init, Increase and Decrease methods depend on that when they cast it to reach InitValue,
        /// InitMinValue and InitMaxValue.
        /// </summary>
        private ISpinBox m_model;

        private int m_nStepWidth;

        private bool m_fCanBeApplyed;
        private bool m_fIsReadOnly;

        private ICommand m_cmdIncreaseValue;
        private ICommand m_cmdDecreaseValue;


        public int Value
        {
            get { return m_model.Value; }

            // CanBeApplyed is set from the model's own check before the value is stored. The value
            // is stored even when that check fails, so an invalid entry is kept and only marked as
            // not applicable. The step grid is not checked here.
            set
            {
                if (m_model.Value != value)
                {
                    CanBeApplyed = m_model.IsValidValue(value);
                    m_model.Value = value;
                    RaisePropertyChanged(sPROPERTY_NAME_VALUE);
                }
            }
        }

        public int MinValue
        {
            get { return m_model.MinValue; }

            set
            {
                if (m_model.MinValue != value)
                {
                    m_model.MinValue = value;
                    RaisePropertyChanged("MinValue");
                }
            }
        }

        public int MaxValue
        {
            get { return m_model.MaxValue; }

            set
            {
                if (m_model.MaxValue != value)
                {
                    m_model.MaxValue = value;
                    RaisePropertyChanged("MaxValue");
                }
            }
        }

        public int StepWidth
        {
            get { return m_nStepWidth; }

            // A step width of zero or below throws instead of being stored. An unchanged value
            // returns before the check is made.
            set
            {
                if (m_nStepWidth != value)
                {
                    if (IsValidStepWidth(value))
                    {
                        m_nStepWidth = value;

                        RaisePropertyChanged("StepWidth");
                    }
                    else
                    {
                        throw new Exception("Step width must be > 0!");
                    }
                }
            }
        }

        public string Unit
        {
            get { return m_model.Unit; }

            set
            {
                if (m_model.Unit != value)
                {
                    m_model.Unit = value;
                    RaisePropertyChanged("Unit");
                }
            }
        }

        public bool IsReadOnly
        {
            get { return m_fIsReadOnly; }

            set
            {
                if (m_fIsReadOnly != value)
                {
                    m_fIsReadOnly = value;
                    RaisePropertyChanged("IsReadOnly");
                }
            }
        }

        public bool CanBeApplyed
        {
            get { return m_fCanBeApplyed; }

            set
            {
                if (m_fCanBeApplyed != value)
                {
                    m_fCanBeApplyed = value;
                    RaisePropertyChanged(sPROPERTY_NAME_CAN_BE_APPLYED);
                }
            }
        }

        public ICommand CommandIncreaseValue
        {
            get { return m_cmdIncreaseValue; }
        }

        public ICommand CommandDecreaseValue
        {
            get { return m_cmdDecreaseValue; }
        }


        //
        // Constructor
        //
        public SpinBoxViewModel()
        {
            m_nStepWidth = nDEFAULT_STEP_WIDTH;

            m_fCanBeApplyed = fDEFAULT_CAN_BE_APPLYED;
            m_fIsReadOnly = fDEFAULT_IS_READ_ONLY;

            // The model is created before the commands, so it already exists by the time the
            // commands receive this instance.
            InitModel();

            m_cmdIncreaseValue = new SpinBoxIncreaseValueCommand(this);
            m_cmdDecreaseValue = new SpinBoxDecreaseValueCommand(this);
        }


        /// <summary>
        /// Snaps Value up to the next step multiple and checks that one step down stays at or above
        /// MinValue. With step 5, Value 12 and MinValue 10, 12 snaps to 15, and 15 - 5 = 10 passes.
        /// </summary>
        public bool CanDecrease()
        {
            int nValueOfStepWidth = CheckAndRoundValueUpToNextValidStepWidth(Value);

            return (nValueOfStepWidth - m_nStepWidth) >= MinValue;
        }

        /// <summary>
        /// Mirrors CanDecrease. With step 5, Value 12 and MaxValue 15, 12 snaps down to 10, and 10
        /// + 5 = 15 passes.
        /// </summary>
        public bool CanIncrease()
        {
            int nValueOfStepWidth = CheckAndRoundValueDownToNextValidStepWidth(Value);

            return (nValueOfStepWidth + m_nStepWidth) <= MaxValue;
        }

        /// <summary>
        /// Integer division drops the remainder: with step 5, 12 / 5 = 2, which gives 10. The test
        /// reads Value rather than the parameter, which gives the same result because every caller
        /// passes Value.
        /// </summary>
        private int CheckAndRoundValueDownToNextValidStepWidth(int _nValue)
        {
            int nValue = _nValue;

            if (!ValueMatchStepWidth(Value))
            {
                nValue = (_nValue / m_nStepWidth) * m_nStepWidth;
            }

            return nValue;
        }

        /// <summary>
        /// Adds one step to the truncated quotient: with step 5, (12 / 5 + 1) * 5 = 15. A value
        /// already on the grid is returned unchanged.
        /// </summary>
        private int CheckAndRoundValueUpToNextValidStepWidth(int _nValue)
        {
            int nValue = _nValue;

            if (!ValueMatchStepWidth(Value))
            {
                nValue = ((_nValue / m_nStepWidth) + 1) * m_nStepWidth;
            }

            return nValue;
        }

        /// <summary>
        /// The model is first given the snapped value through InitValue so that the step starts
        /// from the grid. With step 5, 12 becomes 15, and the setter then stores 10, updating
        /// CanBeApplyed and raising Value.
        /// </summary>
        public void Decrease()
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            if (CanDecrease())
            {
                int nValueOfStepWidth = CheckAndRoundValueUpToNextValidStepWidth(Value);

                SpinBoxModel spinBoxModel_casted = m_model as SpinBoxModel;
                spinBoxModel_casted.InitValue(nValueOfStepWidth);

                Value = Value - m_nStepWidth;
            }
        }

        /// <summary>
        /// Follows the same pattern upward: with step 5, 12 snaps down to 10 and the setter then
        /// stores 15.
        /// </summary>
        public void Increase()
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            if (CanIncrease())
            {
                int nValueOfStepWidth = CheckAndRoundValueDownToNextValidStepWidth(Value);

                SpinBoxModel spinBoxModel_casted = m_model as SpinBoxModel;
                spinBoxModel_casted.InitValue(nValueOfStepWidth);

                Value = Value + m_nStepWidth;
            }
        }

        private void InitModel()
        {
            m_model = new SpinBoxModel();
            m_model.PropertyChanged += OnModel_PropertyChanged;
        }

        /// <summary>
        /// Writes the value through the model's InitValue, which bypasses this class's setter and
        /// its CanBeApplyed update, then raises Value so that bindings refresh.
        /// </summary>
        public void InitValue(int _nValue)
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            SpinBoxModel spinBoxModel_casted = m_model as SpinBoxModel;
            spinBoxModel_casted.InitValue(_nValue);
            RaisePropertyChanged(sPROPERTY_NAME_VALUE);
        }

        /// <summary>
        /// Unlike InitValue, this method raises no PropertyChanged itself.
        /// </summary>
        public void InitMinValue(int _nValue)
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            SpinBoxModel spinBoxModel_casted = m_model as SpinBoxModel;
            spinBoxModel_casted.InitMinValue(_nValue);
        }

        public void InitMaxValue(int _nValue)
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            SpinBoxModel spinBoxModel_casted = m_model as SpinBoxModel;
            spinBoxModel_casted.InitMaxValue(_nValue);
        }

        /// <summary>
        /// Stores the step width without the &gt; 0 check or the change notification that the
        /// StepWidth setter performs.
        /// </summary>
        public void InitStepWidth(int _nStepWidth)
        {
            m_nStepWidth = _nStepWidth;
        }


        private bool IsValidStepWidth(int _nStepWidth)
        {
            bool fIsValidStepWidth = false;

            if (_nStepWidth > 0)
            {
                fIsValidStepWidth = true;
            }

            return fIsValidStepWidth;
        }

        /// <summary>
        /// A value is valid only if it lies on the step grid and also passes the model's own check.
        /// With step 5, 12 fails the grid test before the model is asked.
        /// </summary>
        public bool IsValidValue(int _nValue)
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            bool fIsValidValue = false;

            if (ValueMatchStepWidth(_nValue) && m_model.IsValidValue(_nValue))
            {
                fIsValidValue = true;
            }

            return fIsValidValue;
        }

        /// <summary>
        /// Raises Value so bound views read the model's current value again, and marks the entry as
        /// applicable; the model value itself is not changed here.
        /// </summary>
        public void RestoreLastValidValue()
        {
            RaisePropertyChanged(sPROPERTY_NAME_VALUE);
            CanBeApplyed = true;
        }

        /// <summary>
        /// Zero always matches; any other value matches only when the remainder is zero. With step
        /// 5, 15 matches and 12 does not.
        /// </summary>
        private bool ValueMatchStepWidth(int _nValue)
        {
            if (_nValue == 0)
            {
                return true;
            }

            bool fValue = false;

            if ((_nValue % m_nStepWidth) == 0)
            {
                fValue = true;
            }

            return fValue;
        }


        /// <summary>
        /// Forwards each model notification under the same property name, so bindings on this class
        /// see changes to properties that are read through the model.
        /// </summary>
        private void OnModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
        }


        /// <summary>
        /// Wraps the base class notifier and passes this instance as the sender.
        /// </summary>
        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
