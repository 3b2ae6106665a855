/*
 * Wraps an SDK project as IProject, passing it to the ProjectRelatedObjectAdapter base and
 * forwarding each member to it. Most scalar properties read and write through. ProjectPassword,
 * LastModified and ImportDate are read-only here. Related objects are wrapped in new adapters on
 * each read. The default installation and add-in data become null when missing, while Parent is
 * always wrapped.
 */
using System;
using Dratalix.Knx.Ets.Sdk.MasterData;
using Dratalix.Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
    public class ProjectAdapter : ProjectRelatedObjectAdapter, IProject
    {
        #region attributes
        
        /// <summary>
        /// global:: is needed because inside the Dratalix namespaces the name Knx would resolve to
        /// Dratalix.Knx first.
        /// </summary>
        private global::Knx.Ets.Sdk.Project.Project m_project = null;
        
        #endregion
        
        #region constructors
        
        public ProjectAdapter(global::Knx.Ets.Sdk.Project.Project _project) : base(_project)
        {
            this.m_project = _project;
        }
        
        #endregion
        
        #region public static properties
        
        /// <summary>
        /// Static, so it can be read without any wrapped project; it forwards the SDK type's own
        /// static limit.
        /// </summary>
        public static uint MaxNameLength
        {
            get
            {
                return global::Knx.Ets.Sdk.Project.Project.MaxNameLength;
            }
        }

        #endregion
        
        #region IProject members
        
        public IInstallation DefaultInstallation
        {
            get
            {
                return this.m_project.DefaultInstallation == null ? null : new InstallationAdapter(this.m_project.DefaultInstallation);
            }
        }
        
        public IRoot Parent
        {
            get
            {
                // Unlike the other related objects, Parent has no null test. A new RootAdapter is
                // created on every read, even around a null parent.
                return new RootAdapter(this.m_project.Parent);
            }
        }
        
        public DateTime ProjectStart
        {
            get
            {
                return this.m_project.ProjectStart;
            }
            set
            {
                this.m_project.ProjectStart = value;
            }
        }
        public string ProjectPassword
        {
            get
            {
                // Getter only: the password can be read through this adapter but not set.
                return this.m_project.ProjectPassword;
            }
        }
        public string ProjectNumber
        {
            get
            {
                return this.m_project.ProjectNumber;
            }
            set
            {
                this.m_project.ProjectNumber = value;
            }
        }
        public ushort ProjectId
        {
            get
            {
                return this.m_project.ProjectId;
            }
            set
            {
                this.m_project.ProjectId = value;
            }
        }
        public DateTime ProjectEnd
        {
            get
            {
                return this.m_project.ProjectEnd;
            }
            set
            {
                this.m_project.ProjectEnd = value;
            }
        }
        public string Name
        {
            get
            {
                return this.m_project.Name;
            }
            set
            {
                this.m_project.Name = value;
            }
        }
        public DateTime LastModified
        {
            get
            {
                // Getter only. Like ImportDate, the value comes from the wrapped project, and
                // nothing here updates it when the setters are used.
                return this.m_project.LastModified;
            }
        }
        public DateTime ImportDate
        {
            get
            {
                return this.m_project.ImportDate;
            }
        }
        public bool Hide16BitGroupsFromLegacyPlugins
        {
            get
            {
                return this.m_project.Hide16BitGroupsFromLegacyPlugins;
            }
            set
            {
                this.m_project.Hide16BitGroupsFromLegacyPlugins = value;
            }
        }
        public string ContractNumber
        {
            get
            {
                return this.m_project.ContractNumber;
            }
            set
            {
                this.m_project.ContractNumber = value;
            }
        }
        public string Comment
        {
            get
            {
                return this.m_project.Comment;
            }
            set
            {
                this.m_project.Comment = value;
            }
        }
        public IAddinDataCollection AddinData
        {
            get
            {
                // A fresh collection adapter is built on each read, or null is returned when the
                // project has no add-in data.
                return this.m_project.AddinData == null ? null : new AddinDataCollectionAdapter(this.m_project.AddinData);
            }
        }
        
        #endregion
    }
}
