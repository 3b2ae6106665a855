/*
 * Holds a numbered version and a DataBlock, and moves them to and from XML by way of
 * XmlSerializer. Loading from a file, string or stream first copies the bytes into a MemoryStream,
 * checks them against the embedded ParameterExport.xsd schema, and copies the values of the
 * deserialized container into this one. Saving runs the other way: the container is serialized
 * into a MemoryStream, which is then written out or turned into text. GetDataVersionFromFile reads
 * only the DataVersion attribute of the root, skipping schema checks, so a file's version can be
 * read before a full load is attempted.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;

namespace Dratalix.CS.DaliGwDca
{
    public class DataContainer
    {
        private UInt32 m_nDataVersion;
        private DataBlock m_DataBlock;
        /// <summary>
        /// Written as an attribute of the root element; GetDataVersionFromXmlAttributes looks it up
        /// by this exact property name, so renaming it breaks the version lookup.
        /// </summary>
        [XmlAttribute]
        public UInt32 DataVersion
        {
            get
            {
                return m_nDataVersion;
            }
            set
            {
                m_nDataVersion = value;
            }
        }
        public DataBlock DataBlock
        {
            get
            {
                return m_DataBlock;
            }
            set
            {
                m_DataBlock = value;
            }
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; it yields version 0 and an empty
        /// DataBlock.
        /// </summary>
        public DataContainer()
            : this(0, new DataBlock())
        {
        }
        public DataContainer(UInt32 _nDataVersion, DataBlock _dataBlock)
        {
            m_nDataVersion = _nDataVersion;
            m_DataBlock = _dataBlock;
        }
        /// <summary>
        /// Passes the source's DataBlock reference on as it is rather than building a new one.
        /// </summary>
        public DataContainer(DataContainer _dataContainer)
            : this(_dataContainer.m_nDataVersion,
                   _dataContainer.DataBlock)
        {

        }
        public DataContainer(MemoryStream _msDataContainer)
        {
            LoadFromMemoryStream(_msDataContainer);
        }
        public DataContainer(String _sData, Encoding _encoding)
        {
            LoadFromString(_sData, _encoding);
        }
        public DataContainer(String _sFileNameWithPath)
        {
            LoadFromFile(_sFileNameWithPath);
        }

        /// <summary>
        /// The whole file is read into memory first, then scanned without validation; it returns 0
        /// when no DataVersion attribute is found.
        /// </summary>
        public static UInt32 GetDataVersionFromFile(String _sFileNameWithPath)
        {
            return GetDataVersionFromMemoryStream(CreateMemoryStreamFromFile(_sFileNameWithPath));
        }
        public String SaveToString(Encoding _encoding)
        {
            using (MemoryStream memoryStream = SaveToMemoryStream())
            {
                memoryStream.Position = 0;
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }
        public void SaveTofile(String _sFileNameWithPath)
        {
            using (MemoryStream memoryStream = SaveToMemoryStream())
            {
                memoryStream.Position = 0;
                // FileMode.Create truncates an existing file, so the old content is replaced
                // rather than appended to.
                using (FileStream fileStream = new FileStream(_sFileNameWithPath, FileMode.Create))
                {
                    memoryStream.CopyTo(fileStream);
                    fileStream.Flush();
                }
            }
            
        }

        /// <summary>
        /// Fields are assigned only when parsing both succeeded and produced a container; otherwise
        /// the captured exception is rethrown, leaving the fields at their defaults.
        /// </summary>
        private void LoadFromMemoryStream(MemoryStream _msData)
        {
            System.Exception exception = null;
            DataContainer dataContainer = CreateFromMemoryStream(_msData, ref exception);

            if (dataContainer != null && exception == null)
            {
                m_nDataVersion = dataContainer.DataVersion;
                m_DataBlock = dataContainer.DataBlock;
            }
            if (exception != null)
            {
                throw exception;
            }
        }
        private void LoadFromString(String _sData, Encoding _encoding)
        {
            MemoryStream memoryStream = new MemoryStream(_encoding.GetBytes(_sData));
            LoadFromMemoryStream(memoryStream);
        }
        private void LoadFromFile(String _sFileNameWithPath)
        {
            MemoryStream memoryStream = CreateMemoryStreamFromFile(_sFileNameWithPath);
            LoadFromMemoryStream(memoryStream);
        }

        private static MemoryStream CreateMemoryStreamFromFile(String _sFileNameWithPath)
        {
            MemoryStream memoryStream = new MemoryStream();
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (FileStream fileStream = File.Open(_sFileNameWithPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fileStream.CopyTo(memoryStream);
                return memoryStream;
            }
        }
        private static DataContainer CreateFromMemoryStream(MemoryStream _msData, ref Exception _ex)
        {
            DataContainer dataContainer = null;
            try
            {
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                xmlSettings.ValidationType = ValidationType.Schema;
                xmlSettings.ValidationEventHandler += new ValidationEventHandler(OnSettings_ValidationEventHandler);
                // Any validation event raised while reading goes to
                // OnSettings_ValidationEventHandler, which throws, so data that breaks the schema
                // aborts deserialization.
                xmlSettings.Schemas.Add(CSHelper.GetXmlSchemaFromResources("ParameterExport.xsd"));

                _msData.Position = 0;
                using (XmlReader xmlReader = XmlReader.Create(_msData, xmlSettings))
                {
                    // Nulling the local here means the finally block closes the stream only when
                    // setup failed before the reader was created, for example when the schema
                    // could not be loaded.
                    _msData = null;
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(DataContainer));
                    DataContainer deserializedDataContainer = (DataContainer)xmlSerializer.Deserialize(xmlReader);
                    if (deserializedDataContainer != null)
                    {
                        dataContainer = deserializedDataContainer;
                    }
                }
            }
            catch (Exception ex)
            {
                _ex = ex;
            }
            finally
            {
                if (_msData != null)
                {
                    _msData.Close();
                }
            }
            return dataContainer;
        }
        private static UInt32 GetDataVersionFromMemoryStream(MemoryStream _msData)
        {
            UInt32 nDataVersion = 0;
            try
            {
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                // No schema is applied, so a file that would fail a full load can still report its
                // version.
                xmlSettings.ValidationType = ValidationType.None;
                _msData.Position = 0;

                using (XmlReader xmlReader = XmlReader.Create(_msData, xmlSettings))
                {
                    _msData = null;
                    nDataVersion = GetDataVersionFromXmlReader(xmlReader);
                }
            }
            catch (Exception ex)
            {
                // Rethrown with throw ex, which resets the stack trace to this point.
                throw ex;
            }
            finally
            {
                if (_msData != null)
                {
                    _msData.Close();
                }
            }
            return nDataVersion;
        }
        private static UInt32 GetDataVersionFromXmlReader(XmlReader _xmlReader)
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(_xmlReader);
            return GetDataVersionFromXmlDocument(xmlDoc);
        }
        private static UInt32 GetDataVersionFromXmlDocument(XmlDocument _xmlDoc)
        {
            UInt32 nDataVersion = 0;
            foreach (XmlNode xmlNode in _xmlDoc.ChildNodes)
            {
                // Only top-level nodes are checked, and the first one named DataContainer wins; a
                // document with another root yields 0.
                if (xmlNode.LocalName == typeof(DataContainer).Name)
                {
                    nDataVersion = GetDataVersionFromXmlAttributes(xmlNode.Attributes);
                    break;
                }
            }
            return nDataVersion;
        }
        private static UInt32 GetDataVersionFromXmlAttributes(XmlAttributeCollection _xmlAttributes)
        {
            UInt32 nDataVersion = 0;
            bool fFound = false;
            foreach (XmlAttribute xmlAttribute in _xmlAttributes)
            {
                if (xmlAttribute.LocalName == "DataVersion")
                {
                    // Convert.ToUInt32 throws on text that is not a valid unsigned number:
                    // DataVersion="3" gives 3, but "-1" raises an OverflowException and "abc" a
                    // FormatException.
                    nDataVersion = Convert.ToUInt32(xmlAttribute.Value);
                    fFound = true;
                }
                if (fFound)
                {
                    break;
                }
            }
            return nDataVersion;
        }
        private static XmlSchema GetXmlSchemaFromFile(String _sFileName_Schema)
        {
            XmlSchema xmlSchema;
            using (FileStream fsParse = new FileStream(_sFileName_Schema, FileMode.Open))
            {
                // With a null handler, schema errors are thrown as exceptions instead of being
                // reported through a callback.
                xmlSchema = XmlSchema.Read(fsParse, null);
            }
            return xmlSchema;
        }
        private static void OnSettings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Throws on every validation event passed to it, so the first one stops the read.
            throw new InvalidDataException("Das Format der Daten ist ungültig");
        }

        private static MemoryStream CreateMemoryStream(DataContainer _dataContainer, ref Exception _ex)
        {
            MemoryStream memoryStream = null;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(DataContainer));
                MemoryStream msUnformatted = new MemoryStream();
                TextWriter tw = new StreamWriter(msUnformatted);
                // The serialized text goes into an intermediate stream and is then copied into a
                // fresh stream whose position is reset, so callers can read it from the start.
                xmlSerializer.Serialize(tw, _dataContainer);

                memoryStream = new MemoryStream();
                msUnformatted.Position = 0;
                msUnformatted.CopyTo(memoryStream);
                memoryStream.Position = 0;
                tw.Close();
            }
            catch (Exception ex)
            {
                // On failure the exception is stored for the caller, and null may be returned when
                // the error happened before the result stream was created.
                _ex = ex;
            }
            finally
            {
                if (memoryStream != null)
                {
                    memoryStream.Position = 0;
                }
            }
            return memoryStream;
        }
        /// <summary>
        /// Turns the error captured by CreateMemoryStream into a thrown exception, so SaveToString
        /// and SaveTofile never receive a null stream.
        /// </summary>
        private MemoryStream SaveToMemoryStream()
        {
            MemoryStream memoryStream;
            Exception exception = null;
            memoryStream = CreateMemoryStream(this, ref exception);
            if (exception != null)
            {
                throw exception;
            }
            return memoryStream;
        }
    }
}
