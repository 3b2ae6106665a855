using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Command to read DALI real device colour temperature at gateway
    /// </summary>
    public class CallReadDaliDeviceColourTempCommand : CallGatewayFunctionCommandBase, ICanFireEvgColourTempReceived
    {
        #region Member

        private IDaliRealDevice m_daliRealDevice;

        #endregion

        #region ICanFireEvgColourTempReceived

        /// <summary>
        /// Event handler for receiving colour temperature of EVG device
        /// </summary>
        public event EventHandler<EvgColourTempReceivedEventArgs> EvgColourTempReceived;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_gatewayFunctions">Gateway functions interface</param>
        /// <param name="_eDaliSystem">DALI system like 'DALI-GW 1, 2a, 2b' or 'DALI-DCA 1, 2a, 2b'</param>
        /// <param name="_daliRealDevice">Dali real device</param>
        public CallReadDaliDeviceColourTempCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDevice)));
            }

            m_daliRealDevice = _daliRealDevice;
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Determines if it is possible to execute command
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        /// <returns>
        /// Returns <see langword="true"/>, if no function call is active, otherwise returns <see langword="false"/>.
        /// </returns>
        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        /// <summary>
        /// Executes command to read DALI real device colour temperature 
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult result = await GatewayFunctionsDaliSystem.ReadDaliRealDeviceColourTemp(m_daliRealDevice);

            if ((result.Response != null) && (result.Response is EvgColourTempData))
            {
                ushort wColourTemp = (result.Response as EvgColourTempData).ColourTemp;
                FireEventEvgColourTempReceived(wColourTemp);
            }
        }

        /// <summary>
        /// Encapsulated method for firing event 'EvgColourTempReceived'
        /// </summary>
        /// <param name="_wColourTemp">Colour temperature to pass as event arguments</param>
        private void FireEventEvgColourTempReceived(ushort _wColourTemp)
        {
            byte bShortAddress = m_daliRealDevice.ShortAddress;

            EvgColourTempReceivedEventArgs args = new EvgColourTempReceivedEventArgs(DaliSystem.Value, bShortAddress, _wColourTemp);
            EvgColourTempReceived?.Invoke(this, args);
        }

        #endregion
    }
}
