/*
 * Reads and writes XmlDocument instances by name; writing overwrites an existing document unless
 * the caller passes false.
 */
using System.Xml;

namespace Dratalix.CS.DaliGwDca.Data.Persister
{
  public interface IXmlPersister
  {
    void ReadXmlDocument(string _sName, out XmlDocument _xmlDoc);

    void WriteXmlDocument(string _sName, XmlDocument _xmlDoc, bool _fOverrideIfExists = true);
  }
}
