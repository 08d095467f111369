/*
 * Checks metadata output built from parsed capabilities: the ISO contact that ServiceContact
 * writes, the exception raised for a missing writer, and what OperationsMetadata.Clone copies. The
 * parsed values come from a Get request against the canned TestServer reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using LANVARIO.Ogc.Ows.Client;
using Xunit;

namespace LANVARIO.Ogc.Ows.Tests
{
    public class MetadataTests
    {
        private const string Gco = "http://www.isotc211.org/2005/gco";

        /// <summary>
        /// The server is disposed once Run returns, but the response has already been parsed by
        /// then, so the tests can read it afterwards.
        /// </summary>
        private static GetCapabilitiesResponseBase ParsedCapabilities()
        {
            using (TestServer server = new TestServer(TestServer.Capabilities))
            {
                return GetCapabilitiesTests.Run(GetCapabilitiesTests.NewRequest(ProtocolMethod.Get, server));
            }
        }

        [Fact]
        public void CreateXmlForMetadata_WritesIsoContact()
        {
            ServiceContact contact = ParsedCapabilities().ServiceProvider.Contact;
            StringWriter text = new StringWriter();
            using (XmlTextWriter writer = new XmlTextWriter(text))
            {
                // A wrapper element declares the gco namespace so that the written fragment parses
                // as one document.
                writer.WriteStartElement("contact");
                writer.WriteAttributeString("xmlns", "gco", null, Gco);
                contact.CreateXmlForMetadata(writer, null);
                writer.WriteEndElement();
            }

            XElement party = Assert.Single(XElement.Parse(text.ToString()).Elements("CI_ResponsibleParty"));
            XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
            ns.AddNamespace("gco", Gco);
            // Collects the gco:CharacterString values found under a path inside
            // CI_ResponsibleParty. Each field below is expected to hold exactly one value.
            Func<string, string[]> strings = path => party.XPathSelectElements(path + "/gco:CharacterString", ns).Select(e => e.Value).ToArray();
            Assert.Equal(new[] { "Ann Smith" }, strings("individualName"));
            Assert.Equal(new[] { "Data Manager" }, strings("positionName"));
            Assert.Equal(new[] { "2 High Street" }, strings("contactInfo/CI_Contact/address/CI_Address/deliveryPoint"));
            Assert.Equal(new[] { "Bern" }, strings("contactInfo/CI_Contact/address/CI_Address/city"));
            Assert.Equal(new[] { "3000" }, strings("contactInfo/CI_Contact/address/CI_Address/postalCode"));
            Assert.Equal(new[] { "Switzerland" }, strings("contactInfo/CI_Contact/address/CI_Address/country"));
            Assert.Equal(new[] { "ann@provider.test" }, strings("contactInfo/CI_Contact/address/CI_Address/electronicMailAddress"));
        }

        [Fact]
        public void CreateXmlForMetadata_NullWriter_Throws()
        {
            // A null writer gives InvalidOperationException rather than an ArgumentNullException.
            Assert.Throws<InvalidOperationException>(() => new ServiceContact().CreateXmlForMetadata(null, null));
        }

        [Fact]
        public void OperationsMetadataClone_SharesItemsButNotExtendedCapabilities()
        {
            OperationsMetadata original = ParsedCapabilities().OperationsMetadata;

            OperationsMetadata copy = (OperationsMetadata)original.Clone();

            // Assert.Same checks that the copy holds the very same Operation, parameter and
            // constraint objects, not copies of them.
            Assert.Same(Assert.Single(original.Operations), Assert.Single(copy.Operations));
            Assert.Same(Assert.Single(original.Parameters), Assert.Single(copy.Parameters));
            Assert.Same(Assert.Single(original.Constraints), Assert.Single(copy.Constraints));
            Assert.NotNull(original.LanvarioExtendedCapabilities);
            // The extended capabilities are present in the original but left null in the clone.
            Assert.Null(copy.LanvarioExtendedCapabilities);
        }
    }
}
