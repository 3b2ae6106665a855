/*
 * Holds one commissioning state and publishes its changes through the property change notification
 * of the Modifyable base class. The property setter and both constructors go through one helper.
 * That helper stores the value and raises a notification named after the property only when the
 * value really differs, so listeners never get a notification for an unchanged state.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary cref="CommissioningStateModel">
    /// Model of the <see cref="Dratalix.CS.DaliGwDca.Controls.StateControls.CommissioningState"/> representing the current CommissioningState
    /// (<see cref="EnumCommissioningState"/>).
    /// </summary>
    public class CommissioningStateModel : Mvvm.Framework.Modifyable, ICommissioningState
    {
        #region public constants
        /// <summary>
        /// Used as the property name in change notifications, so it must match the
        /// CommissioningState property name that bindings and listeners compare against.
        /// </summary>
        public const string sPROPERTY_NAME_COMMISSIONING_STATE = "CommissioningState";
        #endregion

        #region private constants
        private const EnumCommissioningState eDEFAULT_COMMISSIONING_STATE = EnumCommissioningState.NotCommissioned;
        #endregion

        #region public properties
        /// <summary cref="CommissioningState">
        /// The <see cref="EnumCommissioningState"/> representing the current CommissioningState.
        /// </summary>
        public EnumCommissioningState CommissioningState
        {
            get
            {
                return m_eCommissioningState;
            }
            set
            {
                SetCommissioningState(value);
            }
        }
        #endregion

        #region private data members
        private EnumCommissioningState m_eCommissioningState;
        #endregion

        public CommissioningStateModel()
            : this(EnumCommissioningState.NotCommissioned)
        {

        }

        /// <summary>
        /// The field starts at the enum's zero value, so construction raises a notification only
        /// when the requested state differs from that value.
        /// </summary>
        public CommissioningStateModel(EnumCommissioningState _eCommissioningState)
        {
            SetCommissioningState(_eCommissioningState);
        }

        private void SetCommissioningState(EnumCommissioningState _eCommissioningState)
        {
            if (_eCommissioningState != m_eCommissioningState)
            {
                m_eCommissioningState = _eCommissioningState;
                // Raised after the field is written, so handlers reading CommissioningState
                // already get the new value.
                RaisePropertyChanged(sPROPERTY_NAME_COMMISSIONING_STATE);
            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_sPropertyName));
        }

    }

}
