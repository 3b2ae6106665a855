using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Command to read DALI group brightness at gateway module
    /// </summary>
    public class CallReadDaliGroupBrightnessCommand : CallGatewayFunctionCommandBase, ICanFireDaliGroupBrightnessReceived
    {
        #region Member

        private IDaliGroup m_daliGroup;

        #endregion

        #region ICanFireDaliGroupBrightnessReceived

        /// <summary>
        /// Event handler for receiving brightness of DALI group
        /// </summary>
        public event EventHandler<DaliGroupBrightnessReceivedEventArgs> DaliGroupBrightnessReceived;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_gatewayFunctions">Gateway functions interface</param>
        /// <param name="_eDaliSystem">DALI system like 'DALI-GW 1, 2a, 2b' or 'DALI-DCA 1, 2a, 2b'</param>
        /// <param name="_daliGroup">Dali group</param>
        public CallReadDaliGroupBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup)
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
        /// Executes command to read DALI group brightness
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult result = await GatewayFunctionsDaliSystem.ReadDaliGroupBrightness(m_daliGroup);

            if ((result.Response != null) && (result.Response is ChannelBrightnessData))
            {
                byte bBrightness = (result.Response as ChannelBrightnessData).Brightness;
                FireEventDaliGroupBrightnessReceived(bBrightness);
            }
        }

        /// <summary>
        /// Encapsulated method for firing event 'DaliGroupBrightnessReceived'
        /// </summary>
        /// <param name="_bBrightness">Brightness to pass as event arguments</param>
        private void FireEventDaliGroupBrightnessReceived(byte _bBrightness)
        {
            byte bGroupIndex = Convert.ToByte(m_daliGroup.InstanceNumber);

            DaliGroupBrightnessReceivedEventArgs args = new DaliGroupBrightnessReceivedEventArgs(DaliSystem.Value, bGroupIndex, _bBrightness);
            DaliGroupBrightnessReceived?.Invoke(this, args);
        }

        #endregion
    }
}
