using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Command to read DALI real device colour at gateway module
    /// </summary>
    public class CallReadDaliDeviceColourCommand : CallGatewayFunctionCommandBase, ICanFireEvgColourReceived
    {
        #region Member

        private IDaliRealDevice m_daliRealDevice;
        private EnumColourType m_eColourType;

        #endregion

        #region ICanFireEvgColourReceived

        /// <summary>
        /// Event handler for receiving colour of EVG device
        /// </summary>
        public event EventHandler<EvgColourReceivedEventArgs> EvgColourReceived;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_gatewayFunctions">Gateway functions interface</param>
        /// <param name="_eDaliSystem">DALI system like 'DALI-GW 1, 2a, 2b' or 'DALI-DCA 1, 2a, 2b'</param>
        /// <param name="_daliRealDevice">Dali real device</param>
        /// <param name="_eColourType">Colour type of EVG</param>
        public CallReadDaliDeviceColourCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice, EnumColourType _eColourType)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDevice)));
            }

            m_daliRealDevice = _daliRealDevice;
            m_eColourType = _eColourType;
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
        /// Executes command to read device real device colour
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult result = await GatewayFunctionsDaliSystem.ReadDaliRealDeviceColour(m_daliRealDevice, m_eColourType);

            if ((result.Response != null) && (result.Response is EvgColourData))
            {
                EvgColourData evgColourData = result.Response as EvgColourData;
                FireEventEvgColourReceived(evgColourData.ColourData.ColourType, evgColourData.ColourData.ColorValue);
            }
        }

        /// <summary>
        /// Encapsulated method for firing event 'EvgColourReceived'
        /// </summary>
        /// <param name="_eColourType">Type of colour</param>
        /// <param name="_nColour">Colour to pass</param>
        private void FireEventEvgColourReceived(EnumColourType _eColourType, uint _nColour)
        {
            byte bShortAddress = m_daliRealDevice.ShortAddress;

            EvgColourReceivedEventArgs args = new EvgColourReceivedEventArgs(DaliSystem.Value, bShortAddress, _eColourType, _nColour);
            EvgColourReceived?.Invoke(this, args);
        }

        #endregion
    }
}
