/*
 * Parses the XML held in a memory stream into an XmlDocument through the static
 * WriteToXMLDocument, and returns an empty document when there is nothing to read.
 */
using System.IO;
using System.Xml;

namespace Dratalix.CS.DaliGwDca.Data.Persister
{
    /// <summary>
    /// Helper class for XML-Persister functionality.
    /// </summary>
    public class CSXmlPersister
    {
        #region Constructor + Destructor

        public CSXmlPersister(){}

        #endregion


        #region Methods

        public static XmlDocument WriteToXMLDocument(MemoryStream _ms)
        {
            var xmlDoc = new XmlDocument();
            // Setting the resolver to null stops the loader from fetching external DTDs or
            // entities that the XML refers to.
            xmlDoc.XmlResolver = null;

            if (_ms != null && _ms.Length > 0)
            {
                // read data
                _ms.Position = 0;
                // Malformed XML makes Load throw, and the exception reaches the caller.
                xmlDoc.Load(_ms);
            }

            return xmlDoc;
        }

        #endregion
    }
}
