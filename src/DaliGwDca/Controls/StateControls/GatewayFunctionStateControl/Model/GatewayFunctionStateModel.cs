/*
 * Holds a gateway's DALI system and its function state. Each property raises a change notification
 * only when its value really changes. The public setters and the constructors share the same two
 * private setters. The parameterless constructor starts from Dali1 with OK.
 */
using System.ComponentModel;
using Dratalix.CS.DaliGwDca.Controls.StateControls;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class GatewayFunctionStateModel : Modifyable, IGatewayFunctionState
    {

        /// <summary>
        /// Only the function state name has a constant; the DALI system change is raised with the
        /// literal name DaliSystem.
        /// </summary>
        public const string sPROPERTY_NAME_FUNCTION_STATE = "FunctionState";

        private const EnumDaliSystem eDEFAULT_DALI_SYSTEM = EnumDaliSystem.Dali1;
        private const EnumDaliSystemFunctionState eDEFAULT_FUNCTION_STATE = EnumDaliSystemFunctionState.OK;


        private EnumDaliSystem m_eDaliSystem;
        private EnumDaliSystemFunctionState m_eFunctionState;

        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
            set
            {
                SetDaliSystem(value);
            }
        }

        public EnumDaliSystemFunctionState FunctionState
        {
            get
            {
                return m_eFunctionState;
            }
            set
            {
                SetFunctionState(value);
            }
        }

        public GatewayFunctionStateModel() :
            this(EnumDaliSystem.Dali1, EnumDaliSystemFunctionState.OK)
        {
        }

        /// <summary>
        /// System is set before function state, so notifications would come in that order. During
        /// construction no outside handler can be attached yet. Values equal to the enum zero
        /// defaults raise nothing, because the fields already hold them.
        /// </summary>
        public GatewayFunctionStateModel(EnumDaliSystem _eDaliSystem, EnumDaliSystemFunctionState _eFunctionState)
        {
            SetDaliSystem(_eDaliSystem);
            SetFunctionState(_eFunctionState);
        }

        private void SetDaliSystem(EnumDaliSystem _eDaliSystem)
        {
            // Compares against the current field, so assigning the same system again leaves
            // listeners untouched.
            if (_eDaliSystem != m_eDaliSystem)
            {
                m_eDaliSystem = _eDaliSystem;

                RaisePropertyChanged("DaliSystem");
            }
        }

        private void SetFunctionState(EnumDaliSystemFunctionState _eFunctionState)
        {
            // Same rule as SetDaliSystem: an unchanged function state raises no event.
            if (_eFunctionState != m_eFunctionState)
            {
                m_eFunctionState = _eFunctionState;

                RaisePropertyChanged(sPROPERTY_NAME_FUNCTION_STATE);
            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
