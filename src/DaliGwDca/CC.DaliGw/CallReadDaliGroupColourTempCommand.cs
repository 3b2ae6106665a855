using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Command to read DALI group colour temperature at gateway module
    /// </summary>
    public class CallReadDaliGroupColourTempCommand : CallGatewayFunctionCommandBase, ICanFireDaliGroupColourTempReceived
    {
        #region Member

        private IDaliGroup m_daliGroup;

        #endregion

        #region ICanFireDaliGroupColourTempReceived

        /// <summary>
        /// Event handler for receiving DALI group colour temperature
        /// </summary>
        public event EventHandler<DaliGroupColourTempReceivedEventArgs> DaliGroupColourTempReceived;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_gatewayFunctions">Gateway functions interface</param>
        /// <param name="_eDaliSystem">DALI system like 'DALI-GW 1, 2a, 2b' or 'DALI-DCA 1, 2a, 2b'</param>
        /// <param name="_daliGroup">Dali group</param>
        public CallReadDaliGroupColourTempCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliGroup)));
            }

            m_daliGroup = _daliGroup;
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
        /// Executes command to read DALI group colour temperature
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult result = await GatewayFunctionsDaliSystem.ReadDaliGroupColourTemp(m_daliGroup);

            if ((result.Response != null) && (result.Response is ChannelColourTempData))
            {
                ushort wColourTemp = (result.Response as ChannelColourTempData).ColourTemp;
                FireEventDaliGroupColourTempReceived(wColourTemp);
            }
        }

        /// <summary>
        /// Encapsulated method for firing event 'DaliGroupColourTempReceived'
        /// </summary>
        /// <param name="_wColourTemp">Colour temperature to pass as event arguments</param>
        private void FireEventDaliGroupColourTempReceived(ushort _wColourTemp)
        {
            byte bGroupIndex = Convert.ToByte(m_daliGroup.InstanceNumber);

            DaliGroupColourTempReceivedEventArgs args = new DaliGroupColourTempReceivedEventArgs(DaliSystem.Value, bGroupIndex, _wColourTemp);
            DaliGroupColourTempReceived?.Invoke(this, args);
        }

        #endregion
    }
}
