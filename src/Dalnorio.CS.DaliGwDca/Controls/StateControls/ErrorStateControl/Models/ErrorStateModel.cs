/*
 * Stores the current error state and raises PropertyChanged with the name ErrorState whenever it
 * changes. The setter and both constructors share SetErrorState, which drops writes of the current
 * value, and the parameterless constructor starts from NoError.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary cref="ErrorStateModel">
    /// Model of the <see cref="Dratalix.CS.DaliGwDca.Controls.StateControls.ErrorState"/> representing the current ErrorState
    /// (<see cref="EnumErrorState"/>).
    /// </summary>
    public class ErrorStateModel : Mvvm.Framework.Modifyable, IErrorState
    {
        #region public constants
        public const string sPROPERTY_NAME_ERROR_STATE = "ErrorState";
        #endregion

        #region private constants
        private const EnumErrorState eDEFAULT_ERROR_STATE = EnumErrorState.NoError;
        #endregion

        #region public properties
        /// <summary cref="ErrorState">
        /// The <see cref="EnumErrorState"/> representing the current ErrorState.
        /// </summary>
        public EnumErrorState ErrorState
        {
            get
            {
                return m_eErrorState;
            }
            set
            {
                SetErrorState(value);
            }
        }
        #endregion

        #region private data members
        private EnumErrorState m_eErrorState;
        #endregion

        public ErrorStateModel()
            : this(EnumErrorState.NoError)
        {

        }

        /// <summary>
        /// The field holds the enum's default value before SetErrorState runs, so passing that
        /// value raises no event. No listener can be attached during construction anyway.
        /// </summary>
        public ErrorStateModel(EnumErrorState _eErrorState)
        {
            SetErrorState(_eErrorState);
        }

        private void SetErrorState(EnumErrorState _eErrorState)
        {
            // Comparing first keeps listeners from being notified when the same state is written
            // again.
            if (_eErrorState != m_eErrorState)
            {
                m_eErrorState = _eErrorState;
                RaisePropertyChanged(sPROPERTY_NAME_ERROR_STATE);
            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_sPropertyName));
        }

    }

}
