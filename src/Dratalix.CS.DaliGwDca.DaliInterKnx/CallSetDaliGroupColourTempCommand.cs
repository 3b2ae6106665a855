/*
 * Sets the colour temperature of one DALI group through the chosen DALI system's gateway
 * functions. The group is fixed when the command is built, and the temperature comes in as the
 * Execute parameter. CanExecute blocks this while a function call is active.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSetDaliGroupColourTempCommand : CallGatewayFunctionCommandBase
    {
        private IDaliGroup m_daliGroup;
        
        public CallSetDaliGroupColourTempCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliGroup)));
            }

            m_daliGroup = _daliGroup;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            // Only a boxed ushort is accepted here; a boxed int or any other type throws
            // InvalidCastException.
            ushort wColourTemp = (ushort)_parameter;
            GatewayFunctionsDaliSystem.SetDaliGroupColourTemp(m_daliGroup, wColourTemp);
        }
    }
}
