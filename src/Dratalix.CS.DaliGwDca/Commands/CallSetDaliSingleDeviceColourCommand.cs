/*
 * Sets one colour value on a single DALI device. The colour type is fixed at construction, and the
 * 32-bit value comes from the command parameter on each Execute. CanExecute is false while a
 * gateway function call is active.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSetDaliSingleDeviceColourCommand : CallGatewayFunctionCommandBase
    {
        private IDaliSingleDevice m_daliSingleDevice;
        private EnumColourType m_eColourType;

        public CallSetDaliSingleDeviceColourCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice, EnumColourType _eColourType)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSingleDevice)));
            }

            m_daliSingleDevice = _daliSingleDevice;
            m_eColourType = _eColourType;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            // Only a boxed uint unboxes here: a boxed int of the same value throws
            // InvalidCastException, and null throws NullReferenceException.
            uint nColour = (uint)_parameter;
            GatewayFunctionsDaliSystem.SetDaliSingleDeviceColour(m_daliSingleDevice, m_eColourType, nColour);
        }
    }
}
