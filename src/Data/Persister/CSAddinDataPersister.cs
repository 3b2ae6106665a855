/*
 * Stores XML documents as named add-in data entries of a project and loads them back, looking only
 * at entries whose add-in id matches the id given at construction. Reading finds the entry by its
 * exact name, wraps its bytes in a stream and parses them. Writing saves the document to bytes,
 * wraps them in a data entry and adds that entry to the project. When overriding, an existing
 * entry with the same name is deleted first.
 */
using System;
using System.IO;
using System.Linq;
using Dratalix.Knx.Ets.Sdk;
using Dratalix.Knx.Ets.Sdk.Project;
using System.Xml;

namespace Dratalix.CS.DaliGwDca.Data.Persister
{
    /// <summary>
    /// Base class for AddInData persistent operations.
    /// </summary>
    public class CSAddinDataPersister : IXmlPersister
    {
        private ILogger m_log;
        private string m_sAddinId;
        private IProject m_project;

        public CSAddinDataPersister(ILogger _log, IProject _project, string _sAddinId)
        {
            m_log = _log;
            m_sAddinId = _sAddinId;
            m_project = _project;
        }

        /// <summary>
        /// Leaves the out document null when no entry has that exact name, so a missing entry can
        /// be told apart from an empty one, which gives an empty XmlDocument.
        /// </summary>
        public void ReadXmlDocument(string _sName, out XmlDocument _xmlDoc)
        {
            _xmlDoc = null;

            var ms = GetDataFromAddinData(_sName);
            if (ms != null)
            {
                _xmlDoc = WriteToXMLDocument(ms);
            }
        }

        /// <summary>
        /// Overriding is the default. With false, an existing entry is kept unchanged and the new
        /// document is not stored.
        /// </summary>
        public void WriteXmlDocument(string _sName, XmlDocument _xmlDoc, bool _fOverrideIfExists = true)
        {
            var entry = CreateAddinDataEntryFromXmlDocument(_sName, _xmlDoc);
            WriteAddinData(entry, _fOverrideIfExists);
        }

        #region Helper

        private IAddinData GetAddinData(string _sName)

        {
            return GetAddinData(_sName, false);
        }

        /// <summary>
        /// Returns the first matching entry of this add-in, or null. The short-name mode uses a
        /// substring test, so "Cfg" matches an entry named "DeviceCfg". Among several matches, the
        /// project's enumeration order decides.
        /// </summary>
        private IAddinData GetAddinData(string _sName, bool _fByShortName)
        {
            IAddinData entry = null;
            foreach (IAddinData ad in m_project.AddinData)
            {
                if (ad.AddinId == m_sAddinId)
                {
                    if (_fByShortName && ad.Name.Contains(_sName))
                    {
                        entry = ad;
                        break;
                    }
                    else if (!_fByShortName && ad.Name == _sName)
                    {
                        entry = ad;
                        break;
                    }
                }
            }

            return entry;
        }

        private bool AddinDataExists(string _sName)
        {
            var entry = GetAddinData(_sName);
            var fResult = entry != null;

            return fResult;
        }

        private bool AddinDataExistsByShortName(string _sShortName)
        {
            var entry = GetAddinData(_sShortName, true);
            var fResult = entry != null;

            return fResult;
        }

        private MemoryStream GetDataFromAddinData(string _sName)
        {
            MemoryStream result = null;

            var ad = GetAddinData(_sName);
            if (ad != null)
            {
                result = new MemoryStream(ad.Data);
            }

            return result;
        }

        /// <summary>
        /// There are three outcomes. An existing entry with override is deleted and then added
        /// again with the new data. An existing entry without override is returned as it is. With
        /// no existing entry, a plain add is done.
        /// </summary>
        private IAddinData WriteAddinData(IDataEntry _dataEntry, bool _fOverrideIfExists = true)
        {
            var ad = GetAddinData(_dataEntry.Name);
            if (ad != null & _fOverrideIfExists)
            {
                m_project.AddinData.Delete(ad);
            }
            else if (ad != null)
            {
                return ad;
            }

            return m_project.AddinData.Add(_dataEntry.Name, _dataEntry.Data);
        }

        private static IDataEntry CreateAddinDataEntryFromXmlDocument(string _sName, XmlDocument _xmlDoc)
        {
            byte[] byteArray;
            using (var ms = new MemoryStream())
            {
                _xmlDoc.Save(ms);
                ms.Position = 0;

                // ToArray returns every byte written, whatever the stream position is.
                byteArray = ms.ToArray();
            }

            return new CSDataEntry(_sName, byteArray);
        }

        private static IDataEntry CreateAddinDataEntryFromMemoryStream(string _sName, MemoryStream _ms)
        {
            _ms.Position = 0;
            var byteArray = _ms.ToArray();

            return new CSDataEntry(_sName, byteArray);
        }

        private XmlDocument WriteToXMLDocument(MemoryStream _ms)
        {
            var xmlDoc = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the stored XML are not
            // fetched during loading.
            xmlDoc.XmlResolver = null;

            // An empty stream is not loaded, since Load throws when there is no root element, and
            // the caller gets an empty document instead.
            if (_ms != null && _ms.Length > 0)
            {
                // read data
                _ms.Position = 0;
                xmlDoc.Load(_ms);
            }

            return xmlDoc;
        }

        #endregion
    }
}
