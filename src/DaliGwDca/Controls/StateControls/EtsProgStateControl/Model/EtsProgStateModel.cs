/*
 * Holds one ETS programming state and raises a change notification named EtsProgState only when
 * the stored value really changes. The property setter and both constructors all go through
 * SetEtsProgState.
 */
using System.ComponentModel;
using Dratalix.CS.DaliGwDca.Controls.StateControls;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class EtsProgStateModel : Modifyable, IEtsProgState
    {
        public const string sPROPERTY_NAME_ETS_PROG_STATE = "EtsProgState";

        private const EnumEtsProgState eDEFAULT_ETS_PROG_STATE = EnumEtsProgState.EtsProgOk;


        private EnumEtsProgState m_eEtsProgState;

        public EnumEtsProgState EtsProgState
        {
            get
            {
                return m_eEtsProgState;
            }
            set
            {
                SetEtsProgState(value);
            }
        }

        public EtsProgStateModel() :
            this(EnumEtsProgState.EtsProgOk)
        {
        }

        public EtsProgStateModel(EnumEtsProgState _eEtsProgState)
        {
            // An argument equal to the field's zero default raises nothing, because the comparison
            // sees no change.
            SetEtsProgState(_eEtsProgState);
        }

        private void SetEtsProgState(EnumEtsProgState _eEtsProgState)
        {
            if (_eEtsProgState != m_eEtsProgState)
            {
                m_eEtsProgState = _eEtsProgState;

                // The view model filters model events on this exact name, so the two constants
                // must stay equal.
                RaisePropertyChanged(sPROPERTY_NAME_ETS_PROG_STATE);
            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
