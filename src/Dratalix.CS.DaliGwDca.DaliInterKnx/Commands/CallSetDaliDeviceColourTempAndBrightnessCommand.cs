/*
 * Sets the colour temperature and brightness of one real DALI device in a single gateway call. The
 * device is fixed when the command is built. Both values are read from an
 * ICommandParameterColourTempAndBrightness passed to Execute. CanExecute turns false while a
 * gateway call is in progress.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSetDaliDeviceColourTempAndBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliRealDevice m_daliRealDevice;

        public CallSetDaliDeviceColourTempAndBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDevice)));
            }

            m_daliRealDevice = _daliRealDevice;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            // A null parameter, or one of another type, becomes null here, so the following
            // property read throws NullReferenceException.
            ICommandParameterColourTempAndBrightness parameter = (_parameter as ICommandParameterColourTempAndBrightness);
            ushort wColourTemp = parameter.ColourTemp;
            byte bBrightness = parameter.Brightness;
            GatewayFunctionsDaliSystem.SetDaliRealDeviceColourTempAndBrightness(m_daliRealDevice, wColourTemp, bBrightness);
        }
    }
}
