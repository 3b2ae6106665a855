using System.Collections.Generic;
using System.ComponentModel;

namespace Mvvm.Framework
{
    //! Base of the DALI objects (devices, groups, scenes) whose changes are grouped:
    //! - between BeginUpdate() and EndUpdate() changes are made silently (no 'PropertyChanged'),
    //! - between BeginTransaction() and EndTransaction() the changes are collected and announced once, when the transaction ends.
    //! Both may be nested; only the outermost End...() counts.
    public abstract class ModifyableTransaction : Modifyable, IModifyableTransaction
    {
        #region Member
        private int m_nUpdateCounter;
        private int m_nTransactionCounter;

        //! Names of the properties changed within the running transaction, in the order of their first change.
        private readonly List<string> m_liChangedProperties = new List<string>();
        #endregion

        #region Transaction
        public void BeginTransaction()
        {
            ++m_nTransactionCounter;
        }

        public void EndTransaction()
        {
            if (m_nTransactionCounter == 0 || --m_nTransactionCounter > 0)
            {
                return;
            }

            string[] asChangedProperties = m_liChangedProperties.ToArray();
            m_liChangedProperties.Clear();
            foreach (string sPropertyName in asChangedProperties)
            {
                NotifyPropertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }
        #endregion

        #region Update
        public void BeginUpdate()
        {
            ++m_nUpdateCounter;
        }

        public void EndUpdate()
        {
            if (m_nUpdateCounter > 0)
            {
                --m_nUpdateCounter;
            }
        }
        #endregion

        protected void NotifyPropertyChanged(string _sPropertyName)
        {
            if (m_nUpdateCounter > 0)
            {
                return;
            }

            if (m_nTransactionCounter > 0)
            {
                if (!m_liChangedProperties.Contains(_sPropertyName))
                {
                    m_liChangedProperties.Add(_sPropertyName);
                }
                return;
            }

            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
