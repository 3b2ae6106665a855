/*
 * Wraps the context the host hands the add-in at start, forwarding only the project, as a new
 * ProjectAdapter per read or null when the host has none; reading any other member throws
 * NotSupportedException.
 */
using System;
using System.Xml;
using Dratalix.Knx.Ets.Common.Resources;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.AddIns.AddInViews
{
    /// <summary> eXtensions API Adapter for the context ETS hands to the add-in on start.
    /// Members the DCA does not use are not passed on.
    /// </summary>
    public class InitializationContextAdapter : IInitializationContext
    {
        private readonly global::Knx.Ets.Sdk.AddIns.AddInViews.IInitializationContext m_initializationContext;

        public InitializationContextAdapter(global::Knx.Ets.Sdk.AddIns.AddInViews.IInitializationContext _initializationContext)
        {
            // A null context is rejected here, so Project can read the wrapped context without a
            // check.
            if (_initializationContext == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_initializationContext)));

            m_initializationContext = _initializationContext;
        }

        public IProject Project => m_initializationContext.Project == null ? null : new ProjectAdapter(m_initializationContext.Project);
        /// <summary>
        /// These throw on read, so Project is the only member callers may use.
        /// </summary>
        public IEtsResources Resources => throw new NotSupportedException();
        public XmlDocument Configuration => throw new NotSupportedException();
        public XmlDocument UserConfiguration => throw new NotSupportedException();
        public IHostNotification HostNotification => throw new NotSupportedException();
    }
}
