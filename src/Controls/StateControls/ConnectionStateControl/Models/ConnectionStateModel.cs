/*
 * Holds a single connection state value and raises PropertyChanged with the name ConnectionState
 * whenever it changes. The property setter and both constructors go through SetConnectionState,
 * which ignores writes of the current value.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary cref="ConnectionState">
    /// This class represents the ConnectionState (MVVM Model). It fires events (PropertyChanged) in case of changing data.
    /// </summary>
    public class ConnectionStateModel : Mvvm.Framework.Modifyable, IConnectionState
    {
        #region public constants
        public const string sPROPERTY_NAME_CONNECTION_STATE = "ConnectionState";
        #endregion

        #region private constants
        private const EnumConnectionState eDEFAULT_CONNECTION_STATE = EnumConnectionState.NotConnected;
        #endregion

        #region public properties
        public EnumConnectionState ConnectionState
        {
            get
            {
                return m_eConnectionState;
            }
            set
            {
                SetConnectionState(value);
            }
        }
        #endregion

        #region private data members
        private EnumConnectionState m_eConnectionState;
        #endregion

        public ConnectionStateModel()
            : this(EnumConnectionState.NotConnected)
        {

        }

        /// <summary>
        /// The field starts at the enum's default value before SetConnectionState runs, so a
        /// constructor argument equal to that default raises no event. No handler can be attached
        /// during construction anyway.
        /// </summary>
        public ConnectionStateModel(EnumConnectionState _eConnectionState)
        {
            SetConnectionState(_eConnectionState);
        }

        private void SetConnectionState(EnumConnectionState _eConnectionState)
        {
            // Comparing first keeps listeners from being notified again when the same state is
            // written twice.
            if (_eConnectionState != m_eConnectionState)
            {
                m_eConnectionState = _eConnectionState;
                RaisePropertyChanged(sPROPERTY_NAME_CONNECTION_STATE);
            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_sPropertyName));
        }

    }

}
