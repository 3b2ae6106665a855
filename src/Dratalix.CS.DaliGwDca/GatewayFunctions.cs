/*
 * Wraps two per-DALI-system function objects behind one gateway-level object. The constructor
 * builds one object for Dali1 and one for Dali2, and both get the same logger and device
 * communication. It then subscribes to five events on each of them. Four of those handlers
 * re-raise the event through the base class's FireEvent methods, and debug messages go to
 * OnDebugMessageEvent. Callers reach a system's object through GetDaliSystem. TryToConnectGateway
 * wraps one gateway call between BeginFunctionCall and EndFunctionCall. Dispose removes the
 * subscriptions before it disposes the two child objects.
 */
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Network;
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Dratalix.CS.DaliGwDca
{
    public class GatewayFunctions : GatewayFunctionsBase, IGatewayFunctions
    {
        #region private attributes

        /// <summary>
        /// Holds the Dali1 object. It is created in the constructor, returned by GetDaliSystem for
        /// Dali1 and disposed in Dispose.
        /// </summary>
        private IGatewayFunctionsDaliSystem m_functionsDaliSystem1 = null;
        private IGatewayFunctionsDaliSystem m_functionsDaliSystem2 = null;

        #endregion private attributes

        /// <summary>
        /// Konstructor
        /// </summary>
        public GatewayFunctions(ILogger _log, IDeviceCommunication _deviceCommunication)
            : base(_log, _deviceCommunication, null)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // The two objects differ only in the system value, so both send their traffic over the
            // same device communication.
            this.m_functionsDaliSystem1 = new GatewayFunctionsDaliSystem(_log, _deviceCommunication, EnumDaliSystem.Dali1);
            this.m_functionsDaliSystem2 = new GatewayFunctionsDaliSystem(_log, _deviceCommunication, EnumDaliSystem.Dali2);

            // This must run after both fields are assigned, because registration skips null fields
            // and would then attach nothing.
            RegisterEventHandler();

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
        }

        protected override void Dispose(bool _fDisposing)
        {
            // Returning early keeps a second Dispose call from unregistering again or disposing
            // the child objects twice.
            if (Disposed) return;

            if (_fDisposing)
            {
                // Handlers are detached first so that events raised by the children while they are
                // disposed are no longer forwarded.
                UnregisterEventHandler();

                if (this.m_functionsDaliSystem1 != null) this.m_functionsDaliSystem1.Dispose();
                if (this.m_functionsDaliSystem2 != null) this.m_functionsDaliSystem2.Dispose();
            }

            // The base class is disposed on both paths, whether or not _fDisposing is set.
            base.Dispose(_fDisposing);
        }

        /// <summary>
        /// Registriert die Event- Handler
        /// </summary>
        private void RegisterEventHandler()
        {
            // Detaching first means each handler is attached exactly once, even if this method is
            // called more than once.
            UnregisterEventHandler();

            if (this.m_functionsDaliSystem1 != null) RegisterEventHandlerOfGatewayFunctionsDaliSystem(this.m_functionsDaliSystem1);
            if (this.m_functionsDaliSystem2 != null) RegisterEventHandlerOfGatewayFunctionsDaliSystem(this.m_functionsDaliSystem2);
        }

        /// <summary>
        /// Deregistriert die Event- Handler
        /// </summary>
        private void UnregisterEventHandler()
        {
            if (this.m_functionsDaliSystem1 != null) UnregisterEventHandlerOfGatewayFunctionsDaliSystem(this.m_functionsDaliSystem1);
            if (this.m_functionsDaliSystem2 != null) UnregisterEventHandlerOfGatewayFunctionsDaliSystem(this.m_functionsDaliSystem2);
        }

        /// <summary>
        /// Registriert die Event- Handler
        /// </summary>
        private void RegisterEventHandlerOfGatewayFunctionsDaliSystem(IGatewayFunctionsDaliSystem _functionsDaliSystem)
        {
            if (_functionsDaliSystem == null) return;

            // Detaching before attaching keeps this object from subscribing twice to the same
            // child, so an event is never forwarded twice.
            UnregisterEventHandlerOfGatewayFunctionsDaliSystem(_functionsDaliSystem);

            _functionsDaliSystem.FunctionCallIsActiveChanged += OnDaliSystemFunctions_FunctionCallIsActiveChanged;
            _functionsDaliSystem.FunctionSequenceIsActiveChanged += OnDaliSystemFunctions_FunctionSequenceIsActiveChanged;
            _functionsDaliSystem.UpdateConnectionState += OnDaliSystemFunctions_UpdateConnectionState;
            _functionsDaliSystem.UpdateGatewayFunctionState += OnDaliSystemFunctions_UpdateGatewayFunctionState;
            _functionsDaliSystem.DebugMessageEvent += OnDebugMessageEvent;
        }

        /// <summary>
        /// Deregistriert die Event- Handler
        /// </summary>
        private void UnregisterEventHandlerOfGatewayFunctionsDaliSystem(IGatewayFunctionsDaliSystem _functionsDaliSystem)
        {
            if (_functionsDaliSystem == null) return;

            // Removing a handler that is not attached has no effect, so this can run before any
            // registration has happened.
            _functionsDaliSystem.FunctionCallIsActiveChanged -= OnDaliSystemFunctions_FunctionCallIsActiveChanged;
            _functionsDaliSystem.FunctionSequenceIsActiveChanged -= OnDaliSystemFunctions_FunctionSequenceIsActiveChanged;
            _functionsDaliSystem.UpdateConnectionState -= OnDaliSystemFunctions_UpdateConnectionState;
            _functionsDaliSystem.UpdateGatewayFunctionState -= OnDaliSystemFunctions_UpdateGatewayFunctionState;
            _functionsDaliSystem.DebugMessageEvent -= OnDebugMessageEvent;
        }

        /// <summary>
        /// Only e reaches FireEventFunctionCallIsActiveChanged; the sender, which is the child
        /// object, is not passed on.
        /// </summary>
        private void OnDaliSystemFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            FireEventFunctionCallIsActiveChanged(e);
        }

        private void OnDaliSystemFunctions_FunctionSequenceIsActiveChanged(object sender, FunctionSequenceIsActiveChangedEventArgs e)
        {
            FireEventFunctionSequenceIsActiveChanged(e);
        }

        private void OnDaliSystemFunctions_UpdateConnectionState(object sender, UpdateConnectionStateEventArgs e)
        {
            FireEventUpdateConnectionState(e);
        }

        private void OnDaliSystemFunctions_UpdateGatewayFunctionState(object sender, UpdateGatewayFunctionStateEventArgs e)
        {
            FireEventUpdateGatewayFunctionState(e);
        }

        /// <summary>
        /// Liefert den Gateway-Funktions-Objekt-Zweig für das DALI-System _eDaliSystem
        /// </summary>
        public IGatewayFunctionsDaliSystem GetDaliSystem(EnumDaliSystem _eDaliSystem)
        {
            // Any value other than Dali1 or Dali2 throws InvalidEnumArgumentException, which
            // carries the parameter name and the value cast to int.
            switch (_eDaliSystem)
            {
                case EnumDaliSystem.Dali1:
                    return this.m_functionsDaliSystem1;
                case EnumDaliSystem.Dali2:
                    return this.m_functionsDaliSystem2;
                default:
                    throw new InvalidEnumArgumentException("_eDaliSystem", (int)_eDaliSystem, typeof(EnumDaliSystem));
            }
        }

        /// <summary>
        /// Berührt das Gateway so, dass die Verbindung hergestellt wird
        /// </summary>
        public async Task<CallGatewayFunctionErrors> TryToConnectGateway()
        {
            // The type Global and the id TryToConnectGateway mark this call for BeginFunctionCall
            // and the events it raises.
            int nFunctionType = (int)EnumGatewayFunctionType.Global;
            int nFunctionId = (int)EnumGlobalFunctionId.TryToConnectGateway;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            // Zur Zeit ist es ausreichend, irgendeine Aktion am Gateway auszuführen

            CallGatewayFunctionErrors errorInfo = await CallGatewayFunctionAsync(
                (IDeviceManagement _devMgmnt) =>
                {
                    // The lambda does not use _devMgmnt; the only work inside the call is this
                    // debug log entry.
                    LogDebugMsg("Dummy action");
                });


            // This closes the bracket opened by BeginFunctionCall and passes both the function
            // error and the connection error from the result; it is not reached if the await
            // throws.
            EndFunctionCall(errorInfo.FuncError, errorInfo.ConnectionError);

            // The result is returned unchanged, so the caller can check FuncError and
            // ConnectionError itself.
            return errorInfo;
        }

    }
}
