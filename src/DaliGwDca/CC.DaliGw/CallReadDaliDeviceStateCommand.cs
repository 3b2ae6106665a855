using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Command to read DALI real device state at gateway module
    /// </summary>
    public class CallReadDaliDeviceStateCommand : CallGatewayFunctionCommandBase, ICanFireEvgStateReceived
    {
        #region Member

        private IDaliRealDevice m_daliRealDevice;

        #endregion

        #region ICanFireEvgStateReceived

        /// <summary>
        /// Event handler for receiving state of EVG device
        /// </summary>
        public event EventHandler<EvgStateReceivedEventArgs> EvgStateReceived;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_gatewayFunctions">Gateway functions interface</param>
        /// <param name="_eDaliSystem">DALI system like 'DALI-GW 1, 2a, 2b' or 'DALI-DCA 1, 2a, 2b'</param>
        /// <param name="_daliRealDevice">Dali real device</param>
        public CallReadDaliDeviceStateCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice)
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
        /// Executes command to read device real device state
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult result = await GatewayFunctionsDaliSystem.ReadDaliRealDeviceState(m_daliRealDevice);

            if ((result.Response != null) && (result.Response is EvgStateData))
            {
                EnumEvgStateFlags eStateFlags = (result.Response as EvgStateData).StateFlags;
                FireEventEvgStateReceived(eStateFlags, true);
            }
            else
            {
                // response is undefined => fire event 'EvgStateReceived' with invalid state to inform listener
                EnumEvgStateFlags eStateFlags = EnumEvgStateFlags.None;
                bool fStateValid              = false;

                FireEventEvgStateReceived(eStateFlags, fStateValid);
            }
        }

        /// <summary>
        /// Encapsulated method for firing event 'EvgStateReceived'
        /// </summary>
        /// <param name="_eStateFlags">State flags</param>
        /// <param name="_fStateValid">Flag, if state was valid</param>
        private void FireEventEvgStateReceived(EnumEvgStateFlags _eStateFlags, bool _fStateValid = true)
        {
            byte bShortAddress = m_daliRealDevice.ShortAddress;

            EvgStateReceivedEventArgs args = new EvgStateReceivedEventArgs(DaliSystem.Value, bShortAddress, _eStateFlags, _fStateValid);
            EvgStateReceived?.Invoke(this, args);
        }

        #endregion
    }
}
