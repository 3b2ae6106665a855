/*
 * Base for commands that call gateway functions. The constructor rejects null gateway functions.
 * When a DALI system is given, it resolves that system's function object once and keeps it for the
 * command's lifetime.
 */
using System;
using Dratalix.CS.DaliGwDca.Events;
using Mvvm.Framework;

// Disable IntelliSense warning CS0067.
#pragma warning disable 67

namespace Dratalix.CS.DaliGwDca
{
    public abstract partial class CallGatewayFunctionCommandBase : CommandBase, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Stays null for commands that are not bound to one DALI system.
        /// </summary>
        private EnumDaliSystem? m_eDaliSystem;
        private IGatewayFunctions m_gatewayFunctions;
        private IGatewayFunctionsDaliSystem m_gatewayFunctionsDaliSystem;

        protected EnumDaliSystem? DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
        }

        protected IGatewayFunctions GatewayFunctions
        {
            get
            {
                return m_gatewayFunctions;
            }
        }

        protected IGatewayFunctionsDaliSystem GatewayFunctionsDaliSystem
        {
            get
            {
                // Throws for commands built without a DALI system. A null result from
                // GetDaliSystem causes this exception too.
                if (m_gatewayFunctionsDaliSystem == null)
                {
                    throw (new System.NotSupportedException(String.Format(ConstsExcept.sFORMAT_NOT_SUPPORTED_EXCEPTION, "m_gatewayFunctionsDaliSystem")));
                }
                return m_gatewayFunctionsDaliSystem;
            }
        }

        public CallGatewayFunctionCommandBase(IGatewayFunctions _gatewayFunctions, EnumDaliSystem? _eDaliSystem)
        {
            if (_gatewayFunctions == null)
            {
                throw (new ArgumentNullException(String.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_gatewayFunctions")));
            }

            m_eDaliSystem = _eDaliSystem;
            m_gatewayFunctions = _gatewayFunctions;
            m_gatewayFunctionsDaliSystem = null;
            // The per-system object is looked up only when a system was passed. Otherwise it stays
            // null.
            if(m_eDaliSystem.HasValue)
            {
                m_gatewayFunctionsDaliSystem = GatewayFunctions.GetDaliSystem(m_eDaliSystem.Value);
            }
        }

        public override bool CanExecute(object _parameter)
        {
            // Default is always executable. Derived commands override it with their own condition.
            return true;
        }

        /// <summary>
        /// Handler that can be attached to a source's DebugMessageEvent to re-raise its messages
        /// from this command.
        /// </summary>
        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }
    }
}
