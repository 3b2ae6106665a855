using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Command to read DALI group colour at gateway module
    /// </summary>
    public class CallReadDaliGroupColourCommand : CallGatewayFunctionCommandBase, ICanFireDaliGroupColourReceived
    {
        #region Member

        private IDaliGroup m_daliGroup;
        private EnumColourType m_eColourType;

        #endregion

        #region ICanFireDaliGroupColourReceived

        /// <summary>
        /// Event handler for receiving colour of DALI group colour
        /// </summary>
        public event EventHandler<DaliGroupColourReceivedEventArgs> DaliGroupColourReceived;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_gatewayFunctions">Gateway functions interface</param>
        /// <param name="_eDaliSystem">DALI system like 'DALI-GW 1, 2a, 2b' or 'DALI-DCA 1, 2a, 2b'</param>
        /// <param name="_daliGroup">Dali group</param>
        /// <param name="_eColourType">Specific colour type</param>
        public CallReadDaliGroupColourCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup, EnumColourType _eColourType)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliGroup)));
            }

            m_daliGroup = _daliGroup;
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
        /// Executes command to read DALI group colour
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult result = await GatewayFunctionsDaliSystem.ReadDaliGroupColour(m_daliGroup, m_eColourType);

            if ((result.Response != null) && (result.Response is ChannelColourData))
            {
                ChannelColourData channelColourData = result.Response as ChannelColourData;

                FireEventDaliGroupColourReceived(channelColourData.ColourData.ColourType, channelColourData.ColourData.ColorValue);
            }
        }

        /// <summary>
        /// Encapsulated method for firing event 'DaliGroupColourReceived'.
        /// </summary>
        /// <param name="_eColourType">Type of colour</param>
        /// <param name="_nColour">Colour to pass as event arguments</param>
        private void FireEventDaliGroupColourReceived(EnumColourType _eColourType, uint _nColour)
        {
            byte bGroupIndex = Convert.ToByte(m_daliGroup.InstanceNumber);

            DaliGroupColourReceivedEventArgs args = new DaliGroupColourReceivedEventArgs(DaliSystem.Value, bGroupIndex, _eColourType, _nColour);
            DaliGroupColourReceived?.Invoke(this, args);
        }

        #endregion
    }
}
