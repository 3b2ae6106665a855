// Stand-in for the ETS SDK (Knx.Ets.Sdk): the object model's base types, the root and the logger.
// ETS is the host and is not here; this holds only what the DCA and its wrapper layer call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Knx.Ets.Sdk.Network;

namespace Knx.Ets.Sdk
{
    //! An object of the ETS object model: an identifier, a root and change notification.
    public class DomObject : INotifyPropertyChanged
    {
        private static int s_nLastId;

        public DomObject(string _sId = null)
        {
            Id = _sId ?? GetType().Name + "-" + Interlocked.Increment(ref s_nLastId);
        }

        public string Id { get; }

        public Root Root => Root.Instance;

        public event PropertyChangedEventHandler PropertyChanged;

        //! Sets a property's field and tells the subscribers.
        protected void Set<T>(ref T _field, T _value, [CallerMemberName] string _sName = null)
        {
            _field = _value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(_sName));
        }
    }

    //! An object that belongs to a project and its installation.
    public abstract class ProjectRelatedObject : DomObject
    {
        protected ProjectRelatedObject(string _sId = null) : base(_sId)
        {
        }

        public abstract Project.Installation ParentInstallation { get; }

        public virtual Project.Project ParentProject => ParentInstallation?.Parent;
    }

    //! A project related object with a number unique in the project.
    public abstract class ProjectRelatedObjectWithPuid : ProjectRelatedObject
    {
        private static int s_nLastPuid;

        protected ProjectRelatedObjectWithPuid(string _sId = null) : base(_sId)
        {
        }

        public int Puid { get; } = Interlocked.Increment(ref s_nLastPuid);
    }

    //! A collection that owns its elements and tells subscribers when they change.
    public class DomCollection<T> : IEnumerable<T>, INotifyCollectionChanged where T : class
    {
        protected readonly List<T> m_liItems = new List<T>();

        public T this[int _nIndex] => (_nIndex >= 0 && _nIndex < m_liItems.Count) ? m_liItems[_nIndex] : null;

        public int Count => m_liItems.Count;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected internal T AddItem(T _item)
        {
            m_liItems.Add(_item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _item));
            return _item;
        }

        protected internal void RemoveItem(T _item)
        {
            int nIndex = m_liItems.IndexOf(_item);
            if (nIndex < 0)
                return;
            m_liItems.RemoveAt(nIndex);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, _item, nIndex));
        }

        public IEnumerator<T> GetEnumerator() => m_liItems.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    //! A collection that refers to objects owned elsewhere (a view over them).
    public class RefCollection<T> : IEnumerable<T> where T : class
    {
        private readonly Func<IEnumerable<T>> m_fnItems;

        public RefCollection(Func<IEnumerable<T>> _fnItems)
        {
            m_fnItems = _fnItems;
        }

        public T this[int _nIndex] => m_fnItems().ElementAtOrDefault(_nIndex);

        public IEnumerator<T> GetEnumerator() => m_fnItems().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    //! The root of the ETS object model: languages and the bus connections.
    public class Root
    {
        public static Root Instance { get; } = new Root();

        public CultureInfo PresentationLanguage { get; set; } = CultureInfo.GetCultureInfo("en-US");

        public CultureInfo ProductLanguage { get; set; } = CultureInfo.GetCultureInfo("en-US");

        //! The bus interface that ETS uses.
        public LocalGatewayConfiguration LocalGatewayConfiguration { get; set; } = new LocalGatewayConfiguration();

        public DeviceManagement CreateDeviceManagement(Project.Device _device, bool _fConnectionless)
        {
            if (_device == null)
                throw new ArgumentNullException(nameof(_device));
            return new DeviceManagement(_device, _fConnectionless);
        }

        public NetworkManagement CreateNetworkManagement(Project.Line _line = null)
        {
            return new NetworkManagement(this, _line);
        }
    }

    //! The ETS log of one add-in; each level can be switched on or off.
    public class Logger
    {
        public Logger(string _sName)
        {
            Name = _sName;
        }

        public string Name { get; }
        public bool IsDebugEnabled { get; set; } = true;
        public bool IsInfoEnabled { get; set; } = true;
        public bool IsWarnEnabled { get; set; } = true;
        public bool IsErrorEnabled { get; set; } = true;
        public bool IsFatalEnabled { get; set; } = true;

        public void DebugFormat(string _sFormat, params object[] _args) => Write(IsDebugEnabled, "DEBUG", _sFormat, _args);
        public void InfoFormat(string _sFormat, params object[] _args) => Write(IsInfoEnabled, "INFO", _sFormat, _args);
        public void WarnFormat(string _sFormat, params object[] _args) => Write(IsWarnEnabled, "WARN", _sFormat, _args);
        public void ErrorFormat(string _sFormat, params object[] _args) => Write(IsErrorEnabled, "ERROR", _sFormat, _args);
        public void FatalFormat(string _sFormat, params object[] _args) => Write(IsFatalEnabled, "FATAL", _sFormat, _args);

        private void Write(bool _fEnabled, string _sLevel, string _sFormat, object[] _args)
        {
            if (_fEnabled)
                Console.Error.WriteLine("{0} {1} [{2}] {3}", DateTime.Now.ToString("HH:mm:ss.fff"), _sLevel, Name,
                    (_args == null || _args.Length == 0) ? _sFormat : string.Format(_sFormat, _args));
        }
    }
}
