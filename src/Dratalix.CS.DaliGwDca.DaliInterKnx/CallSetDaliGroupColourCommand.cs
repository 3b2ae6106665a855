/*
 * Sets the colour of one DALI group through the gateway functions of the chosen DALI system. The
 * group and colour type are fixed when the command is built, and the colour value arrives as the
 * Execute parameter. The command cannot run while another gateway function call is active.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSetDaliGroupColourCommand : CallGatewayFunctionCommandBase
    {
        private IDaliGroup m_daliGroup;
        private EnumColourType m_eColourType;

        public CallSetDaliGroupColourCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup, EnumColourType _eColourType)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliGroup)));
            }

            m_daliGroup = _daliGroup;
            m_eColourType = _eColourType;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            // The parameter must be a boxed uint, because the unboxing cast throws
            // InvalidCastException for any other type, even a boxed int.
            uint nColour = (uint)_parameter;
            GatewayFunctionsDaliSystem.SetDaliGroupColour(m_daliGroup, m_eColourType, nColour);
        }
    }
}
