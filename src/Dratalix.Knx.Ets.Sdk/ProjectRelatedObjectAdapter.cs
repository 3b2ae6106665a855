using Dratalix.Knx.Ets.Sdk.eXtensions;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk
{
    /// <summary> eXtensions Project API Adapter base for an object of a project.
    /// </summary>
    public abstract class ProjectRelatedObjectAdapter : DomObjectAdapter, IProjectRelatedObject
    {
        private readonly global::Knx.Ets.Sdk.ProjectRelatedObject m_projectRelatedObject;

        protected ProjectRelatedObjectAdapter(global::Knx.Ets.Sdk.ProjectRelatedObject _projectRelatedObject) : base(_projectRelatedObject)
        {
            m_projectRelatedObject = _projectRelatedObject;
        }

        public IInstallation ParentInstallation => m_projectRelatedObject.ParentInstallation == null ? null : new InstallationAdapter(m_projectRelatedObject.ParentInstallation);

        public IProject ParentProject => m_projectRelatedObject.ParentProject == null ? null : new ProjectAdapter(m_projectRelatedObject.ParentProject);
    }

    /// <summary> eXtensions Project API Adapter base for an object of a project with a unique number.
    /// </summary>
    public abstract class ProjectRelatedObjectWithPuidAdapter : ProjectRelatedObjectAdapter, IProjectRelatedObjectWithPuid
    {
        private readonly global::Knx.Ets.Sdk.ProjectRelatedObjectWithPuid m_projectRelatedObject;

        protected ProjectRelatedObjectWithPuidAdapter(global::Knx.Ets.Sdk.ProjectRelatedObjectWithPuid _projectRelatedObject) : base(_projectRelatedObject)
        {
            m_projectRelatedObject = _projectRelatedObject;
        }

        public int Puid => m_projectRelatedObject.Puid;
    }
}
