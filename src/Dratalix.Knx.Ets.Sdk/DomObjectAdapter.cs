using System;
using System.ComponentModel;

namespace Dratalix.Knx.Ets.Sdk.eXtensions
{
    /// <summary> eXtensions API Adapter base for any <c>DomObject</c>: identifier, root and change notification.
    /// </summary>
    public abstract class DomObjectAdapter : IDomObject
    {
        #region attributes

        private readonly global::Knx.Ets.Sdk.DomObject m_domObject;

        #endregion

        #region constructors

        protected DomObjectAdapter(global::Knx.Ets.Sdk.DomObject _domObject)
        {
            if (_domObject == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_domObject)));

            m_domObject = _domObject;
        }

        #endregion

        #region IDomObject members

        public string Id => m_domObject.Id;

        public IRoot Root => new RootAdapter(m_domObject.Root);

        public event PropertyChangedEventHandler PropertyChanged;

        //! Tells the subscribers of this adapter that a property changed.
        protected void NotifyPropertyChanged(PropertyChangedEventArgs _e)
        {
            PropertyChanged?.Invoke(this, _e);
        }

        #endregion
    }
}
