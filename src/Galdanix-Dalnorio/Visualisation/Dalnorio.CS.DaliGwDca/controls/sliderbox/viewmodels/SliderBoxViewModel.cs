/*
 * Wraps a slider-box model and exposes its value, range and unit as bindable properties, plus
 * state held only here: text box width, a read-only flag and a flag saying whether the current
 * entry may be applied. Value, MinValue, MaxValue and Unit read and write straight through to the
 * model created in the constructor. Every PropertyChanged the model raises is re-raised here under
 * the same name. Writing Value recomputes CanBeApplyed from the model's IsValidValue.
 * RestoreLastValidValue re-notifies Value and sets the flag back to true; the Init methods write
 * into the concrete model without going through the setters.
 */
using System;
using System.ComponentModel;
using Dratalix.CS.Controls.SliderBox.Models;
using Mvvm.Framework;


namespace Dratalix.CS.Controls.SliderBox.ViewModels
{
    public class SliderBoxViewModel : ViewModelBase, ISliderBoxViewModel, IModifyable
    {
        #region PropertyNames
        /// <summary>
        /// These strings must equal the property names exactly, or bound controls will not refresh.
        /// </summary>
        public const string sPROPERTY_NAME_VALUE                = "Value";
        public const string sPROPERTY_NAME_CAN_BE_APPLYED       = "CanBeApplyed";
        #endregion

        #region ExceptionMessages
        private const string sINCORRECT_FUNCTION_CALL = "Incorrect function call.";
        /// <summary>
        /// {0} takes a field name, so "m_model" gives "Incorrect function call. ['m_model' is
        /// 'null', but it must be initialized before]".
        /// </summary>
        public const string sFORMAT_INVALID_OPERATION_NULL_EXCEPTION = sINCORRECT_FUNCTION_CALL + " ['{0}' is 'null', but it must be initialized before]";
        #endregion

        #region Defaults
        public const double dDEFAULT_TEXT_BOX_WIDTH = 30d;

        public const bool fDEFAULT_CAN_BE_APPLYED = true;
        public const bool fDEFAULT_IS_READ_ONLY = false;
        #endregion

        /// <summary>
        /// Assigned only in InitModel, so each model-backed property depends on the constructor
        /// having run InitModel.
        /// </summary>
        private ISliderBox m_model;

        private double m_dTextBoxWidth;

        /// <summary>
        /// Set from the model's validity check on each Value write, cleared by the view when the
        /// text does not parse, and set back to true by RestoreLastValidValue.
        /// </summary>
        private bool m_fCanBeApplyed;
        private bool m_fIsReadOnly;


        public double Value
        {
            get { return m_model.Value; }

            set
            {
                // Writing the value already stored skips both the validity check and the
                // notification.
                if (m_model.Value != value)
                {
                    // Validity is taken from the incoming value before it is stored, so
                    // CanBeApplyed describes the value being written.
                    CanBeApplyed = m_model.IsValidValue(value);
                    m_model.Value = value;
                    // This is raised in addition to any Value event from the model that
                    // OnModel_PropertyChanged relays.
                    RaisePropertyChanged(sPROPERTY_NAME_VALUE);
                }
            }
        }

        public double MinValue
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

        public double MaxValue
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

        /// <summary>
        /// Held only in the view model; the model has no part in this width.
        /// </summary>
        public double TextBoxWidth
        {
            get { return m_dTextBoxWidth; }

            set
            {
                if (m_dTextBoxWidth != value)
                {
                    m_dTextBoxWidth = value;
                    RaisePropertyChanged("TextBoxWidth");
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


        //
        // Constructor
        //
        public SliderBoxViewModel()
        {
            // Defaults are assigned before the model exists because none of them depend on it.
            m_dTextBoxWidth = dDEFAULT_TEXT_BOX_WIDTH;

            m_fCanBeApplyed = fDEFAULT_CAN_BE_APPLYED;
            m_fIsReadOnly = fDEFAULT_IS_READ_ONLY;

            InitModel();
        }


        private void InitModel()
        {
            m_model = new SliderBoxModel();
            // Subscribing here lets changes made on the model itself reach bindings through
            // OnModel_PropertyChanged.
            m_model.PropertyChanged += OnModel_PropertyChanged;
        }


        /// <summary>
        /// Bypasses the Value setter, so there is no equality check and CanBeApplyed is not
        /// recomputed; Value is notified explicitly once the model holds the new number.
        /// </summary>
        public void InitValue(double _dValue)
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            // The Init methods are called on the concrete SliderBoxModel, which is reached through
            // an `as` cast of the interface field.
            SliderBoxModel sliderBoxModel_casted = m_model as SliderBoxModel;
            sliderBoxModel_casted.InitValue(_dValue);
            RaisePropertyChanged(sPROPERTY_NAME_VALUE);
        }

        /// <summary>
        /// Unlike InitValue, this raises no notification of its own, so bindings learn of the new
        /// bound only from whatever the model raises.
        /// </summary>
        public void InitMinValue(double _dValue)
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            SliderBoxModel sliderBoxModel_casted = m_model as SliderBoxModel;
            sliderBoxModel_casted.InitMinValue(_dValue);
        }

        public void InitMaxValue(double _dValue)
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            SliderBoxModel sliderBoxModel_casted = m_model as SliderBoxModel;
            sliderBoxModel_casted.InitMaxValue(_dValue);
        }

        /// <summary>
        /// Passes the int to the model's own check and returns its answer; it throws if the model
        /// has not been created.
        /// </summary>
        public bool IsValidValue(int _nValue)
        {
            if (m_model == null)
            {
                throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_NULL_EXCEPTION, "m_model"));
            }

            bool fIsValidValue = false;

            if (m_model.IsValidValue(_nValue))
            {
                fIsValidValue = true;
            }

            return fIsValidValue;
        }

        /// <summary>
        /// The model's value is left untouched. Re-raising Value makes a bound text box read the
        /// stored number again, which replaces the rejected text before the entry is marked
        /// appliable. The view calls this on Escape.
        /// </summary>
        public void RestoreLastValidValue()
        {
            RaisePropertyChanged(sPROPERTY_NAME_VALUE);
            CanBeApplyed = true;
        }


        private void OnModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model's property name is forwarded unchanged, which relies on model and view
            // model using the same property names.
            RaisePropertyChanged(e.PropertyName);
        }


        protected void RaisePropertyChanged(string _sPropertyName)
        {
            // Sends the event with this view model as the sender, not the model.
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
