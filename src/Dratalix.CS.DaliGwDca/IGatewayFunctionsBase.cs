/*
 * Runs work against the gateway. Callers pass an Action or a Func that receives an
 * IDeviceManagement, in either a blocking or an awaitable form. Function calls and sequences are
 * identified by an Int32 type and id and exposed with their active flags. The Fire methods raise
 * the events declared by the inherited ICanFire interfaces.
 */
namespace Dratalix.CS.DaliGwDca
{
    using Dratalix.CS.DaliGwDca.Events;
    using Dratalix.CS.DaliGwDca.Exceptions;
    using Dratalix.Knx.Ets.Sdk.Network;

    using System;
    using System.Threading.Tasks;

    public interface IGatewayFunctionsBase : IDisposable,
        ICanFireFunctionCallIsActiveChangedEvent, ICanFireFunctionSequenceIsActiveChangedEvent, ICanFireUpdateConnectionStateEvent, ICanFireUpdateGatewayFunctionStateEvent, ICanFireDebugMsgEvent
    {
        #region Properties

        /// <summary>
        /// Nullable and settable here; IGatewayFunctionsDaliSystem redeclares DaliSystem as a
        /// non-nullable, get-only property.
        /// </summary>
        EnumDaliSystem? DaliSystem { get; set; }
        IFunctionCall FunctionCall { get; }
        Boolean FunctionCallIsActive { get; }
        IFunctionSequence FunctionSequence { get; }
        Boolean FunctionSequenceIsActive { get; }
        #endregion

        #region Methods

        void CallGatewayFunction(Action<IDeviceManagement> _action);

        Task<CallGatewayFunctionErrors> CallGatewayFunctionAsync(
            Action<IDeviceManagement> _action);

        Object CallGatewayFunction(
            Func<IDeviceManagement, Object> _function);

        /// <summary>
        /// The blocking Func overload returns the function's Object result directly, while this
        /// form returns a CallGatewayFunctionResult.
        /// </summary>
        Task<CallGatewayFunctionResult> CallGatewayFunctionAsync(
            Func<IDeviceManagement, Object> _function);

        IFunctionSequence CreateGatewayFunctionSequence(
            Int32 _nFunctionType,
            Int32 _nFunctionId);

        void FireEventFunctionCallIsActiveChanged(
            Int32 _nFunctionType,
            Int32 _nFunctionId,
            Boolean _fIsActive);

        void FireEventFunctionSequenceIsActiveChanged(
            Int32 _nFunctionType,
            Int32 _nFunctionId,
            Boolean _fIsActive);

        /// <summary>
        /// _exError defaults to null, as does _exFuncError below, so both events can be fired
        /// without an error.
        /// </summary>
        void FireEventUpdateConnectionState(
            Boolean _fIsPending,
            Exception _exError = null);

        void FireEventUpdateGatewayFunctionState(
            GatewayFunctionException _exFuncError = null);
        #endregion
    }
}
