/*
 * Relays the change notifications of a host collection under the adapter's own identity,
 * subscribing to the host collection only while the adapter itself has subscribers. The event
 * accessors watch the transitions between no subscribers and some, hooking the host handler on the
 * first add and unhooking it on the last remove, so an unobserved adapter leaves no handler on the
 * host collection. The reference-collection base only checks its argument for null.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Dratalix.Knx.Ets.Sdk
{
    /// <summary> eXtensions API Adapter base for a collection that owns its objects; passes on its changes.
    /// </summary>
    public abstract class DomCollectionAdapter : IDomCollection
    {
        #region attributes

        private readonly INotifyCollectionChanged m_domCollection;
        private NotifyCollectionChangedEventHandler m_collectionChanged;

        #endregion

        protected DomCollectionAdapter(INotifyCollectionChanged _domCollection)
        {
            if (_domCollection == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_domCollection)));

            m_domCollection = _domCollection;
        }

        #region IDomCollection members

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                bool fFirst = m_collectionChanged == null;
                m_collectionChanged += value;
                // Adding a null handler leaves the delegate null, so the host collection stays
                // unhooked until a real subscriber arrives.
                if (fFirst && m_collectionChanged != null)
                    FirstCollectionChangedSubscriberRegistered();
            }
            remove
            {
                bool fHadSubscribers = m_collectionChanged != null;
                m_collectionChanged -= value;
                // Removing a handler that was never added leaves the delegate unchanged, so the
                // host hook stays in place.
                if (fHadSubscribers && m_collectionChanged == null)
                    LastCollectionChangedSubscriberUnregistered();
            }
        }

        /// <summary>
        /// Each call adds one more handler to the host collection; the accessor calls it only on
        /// the transition from none to one subscriber, so each host change is forwarded once.
        /// </summary>
        public void FirstCollectionChangedSubscriberRegistered()
        {
            m_domCollection.CollectionChanged += OnDomCollection_CollectionChanged;
        }

        public void LastCollectionChangedSubscriberUnregistered()
        {
            m_domCollection.CollectionChanged -= OnDomCollection_CollectionChanged;
        }

        private void OnDomCollection_CollectionChanged(object _sender, NotifyCollectionChangedEventArgs _e)
        {
            // The sender becomes this adapter while the event arguments pass through unchanged.
            m_collectionChanged?.Invoke(this, _e);
        }

        #endregion
    }

    /// <summary> eXtensions API Adapter base for a collection that refers to objects owned elsewhere.
    /// </summary>
    public abstract class RefCollectionAdapter
    {
        protected RefCollectionAdapter(IEnumerable _refCollection)
        {
            if (_refCollection == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_refCollection)));
        }
    }
}
