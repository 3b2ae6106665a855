/*
 * Checks that the DCA's add-in data persister keeps XML documents in the ETS project's add-in
 * data, under the add-in id it is given. One test writes the same document name twice and reads it
 * back through a new persister and a new adapter, so only what the project itself holds can carry
 * the value. The other stores data while the project's AddinId is a different add-in's and expects
 * nothing back.
 */
using System.Linq;
using System.Xml;
using Dratalix.CS.DaliGwDca;
using Dratalix.CS.DaliGwDca.Data.Persister;
using Dratalix.Knx.Ets.Sdk.Project;
using Xunit;
using EtsProject = Knx.Ets.Sdk.Project.Project;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The DCA keeps its documents as add-in data in the ETS project (CSAddinDataPersister).
    public class AddinDataPersisterTests
    {
        /// <summary>
        /// Used both as the project's AddinId and as the persister's id, so data written here
        /// belongs to the add-in that reads it.
        /// </summary>
        private const string sAPP_ID = "M008E-A01CF";

        /// <summary>
        /// Wraps _sText as the text of /Scenes/Scene, the node the assertions read back.
        /// </summary>
        private static XmlDocument Document(string _sText)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<Scenes><Scene>" + _sText + "</Scene></Scenes>");
            return xmlDoc;
        }

        [Fact]
        public void DocumentWrittenTwiceIsFoundOnceThroughANewAdapter()
        {
            EtsProject project = new EtsProject("DALI project");
            project.AddinData.AddinId = sAPP_ID;
            ILogger log = new CSLoggerEts("DCA");

            CSAddinDataPersister persister = new CSAddinDataPersister(log, new ProjectAdapter(project), sAPP_ID);
            persister.WriteXmlDocument("Scenes.xml", Document("old"));
            persister.WriteXmlDocument("Scenes.xml", Document("new"));

            // A new persister over a new ProjectAdapter, so the read cannot be served from state
            // kept in the first persister.
            new CSAddinDataPersister(log, new ProjectAdapter(project), sAPP_ID).ReadXmlDocument("Scenes.xml", out XmlDocument readBack);

            Assert.Equal("new", readBack.SelectSingleNode("/Scenes/Scene").InnerText);
            // Writing under an existing name replaces the entry rather than adding a second one.
            Assert.Single(project.AddinData, ad => ad.Name == "Scenes.xml");
        }

        [Fact]
        public void DataOfAnotherAddinIsNotRead()
        {
            EtsProject project = new EtsProject("DALI project");
            // The entry is added while the project's AddinId is another add-in's; setting the id
            // back afterwards leaves that entry with the other add-in.
            project.AddinData.AddinId = "M0083-A0001";
            project.AddinData.Add("Scenes.xml", new byte[] { 1, 2, 3 });
            project.AddinData.AddinId = sAPP_ID;

            new CSAddinDataPersister(new CSLoggerEts("DCA"), new ProjectAdapter(project), sAPP_ID).ReadXmlDocument("Scenes.xml", out XmlDocument readBack);

            // Data of another add-in yields a null document, and the read does not throw.
            Assert.Null(readBack);
        }
    }
}
