/*
 * Sets the colour and brightness of one real DALI device in a single gateway call. The device and
 * colour type are fixed when the command is built. Both values come from an
 * ICommandParameterColourAndBrightness passed to Execute, for example a
 * CommandParameterColourAndBrightness. The command cannot run while another function call is
 * active.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSetDaliDeviceColourAndBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliRealDevice m_daliRealDevice;
        private EnumColourType m_eColourType;

        public CallSetDaliDeviceColourAndBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice, EnumColourType _eColourType)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDevice)));
            }

            m_daliRealDevice = _daliRealDevice;
            m_eColourType = _eColourType;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            // If the parameter is null or does not implement the interface, the as-cast yields
            // null and reading Colour on the next line throws NullReferenceException.
            ICommandParameterColourAndBrightness parameter = (_parameter as ICommandParameterColourAndBrightness);
            uint nColour = parameter.Colour;
            byte bBrightness = parameter.Brightness;
            GatewayFunctionsDaliSystem.SetDaliRealDeviceColourAndBrightness(m_daliRealDevice, m_eColourType, nColour, bBrightness);
        }
    }
}
