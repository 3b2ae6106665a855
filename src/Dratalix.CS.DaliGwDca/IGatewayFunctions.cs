/*
 * Adds two things to the base gateway functions: access to the functions of one DALI system, and
 * an awaitable TryToConnectGateway. The connection attempt reports its outcome as a
 * CallGatewayFunctionErrors value.
 */
namespace Dratalix.CS.DaliGwDca
{
    using Dratalix.CS.DaliGwDca.Events;

    using System;
    using System.Threading.Tasks;

    public interface IGatewayFunctions : IGatewayFunctionsBase, IDisposable,
        ICanFireFunctionCallIsActiveChangedEvent, ICanFireFunctionSequenceIsActiveChangedEvent, ICanFireUpdateConnectionStateEvent, ICanFireUpdateGatewayFunctionStateEvent, ICanFireDebugMsgEvent
    {
        #region Methods

        IGatewayFunctionsDaliSystem GetDaliSystem(EnumDaliSystem _eDaliSystem);
        Task<CallGatewayFunctionErrors> TryToConnectGateway();
        #endregion
    }
}
