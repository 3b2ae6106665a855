// Stand-in for the ETS SDK (Knx.Ets.Sdk.AddIns.AddInViews): the contract between ETS and a
// device configuration add-in. ETS is the host and is not here.
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace Knx.Ets.Sdk.AddIns.AddInViews
{
    //! What ETS hands to an add-in when it starts it.
    public interface IInitializationContext
    {
        Project.Project Project { get; }
    }

    //! The context ETS hands over: the open project.
    public class InitializationContext : IInitializationContext
    {
        public InitializationContext(Project.Project _project)
        {
            Project = _project;
        }

        public Project.Project Project { get; }
    }

    public enum DcaLifeCycleEventReasons
    {
        DeviceReadCommenced,
        DeviceDownloadCommenced
    }

    public interface IDeviceConfigurationLifeCycleEvent
    {
        void OnDeviceAffectingOperationIsStarting(DcaLifeCycleEventReasons _eReason, IEnumerable<Project.Device> _affectedDevices);
    }

    public interface IDeviceConfigurationAddIn : System.IDisposable
    {
        string AppId { get; }
        XmlDocument Configuration { get; }
        XmlDocument UserConfiguration { get; }
        void Initialize(IInitializationContext _initializationContext);
        FrameworkElement GetDcaUi(IEnumerable<Project.Device> _devices);
        FrameworkElement GetAddInUI();
        FrameworkElement GetSidebarControl(IEnumerable<object> _selectedObjects);
        FrameworkElement GetSidebarProperties(IEnumerable<object> _selectedObjects);
        void Ets4SelectionChanged(IEnumerable<DomObject> _selectedObjects);
        void ToolbarItemClick(string _sItemIdentifier);
        bool ShowConfigurationDialog(XmlDocument _configuration, XmlDocument _userConfiguration);
        void OnProjectOpened(Project.Project _openedProject);
        void OnProjectClosing(Project.Project _closingProject, bool _fChangesSinceProjectOpened);
    }
}
