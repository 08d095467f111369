/*
 * End-to-end tests of the GetCapabilities client against a local TestServer that replies with
 * canned text and records what it received. Each test builds a request with NewRequest and sends
 * it through Run, which calls CreateRequest and then CreateResponse on one operation. It then
 * checks the parsed capabilities with AssertCapabilities, or what the server saw: the query string
 * for Get, the XML body for Post, or the SOAP envelope for PostSoap. Further tests cover exception
 * reports, SOAP faults, replies that are not XML, wrong request types and Basic credentials taken
 * from the shared credential manager.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using LANVARIO.Ogc.Ows.Client;
using TeltaTro.MiPro.micm;
using Xunit;

namespace LANVARIO.Ogc.Ows.Tests
{
    public class GetCapabilitiesTests
    {
        private static readonly XNamespace Ows = "http://www.opengis.net/ows";
        private static readonly XNamespace Soap = TestServer.SoapEnvelopeUri;

        private const string ExceptionReport =
            "<ows:ExceptionReport xmlns:ows=\"http://www.opengis.net/ows\" version=\"1.0.0\">" +
            "<ows:Exception exceptionCode=\"MissingParameterValue\" locator=\"service\"/></ows:ExceptionReport>";

        /// <summary>
        /// Every optional parameter is set, so each test that sends this request can check that all
        /// of them reach the server in the chosen encoding.
        /// </summary>
        internal static GetCapabilitiesRequestBase NewRequest(ProtocolMethod method, TestServer server)
        {
            GetCapabilitiesRequestBase request = new GetCapabilitiesRequestBase(method, server.Url, "CSW");
            request.AcceptVersions = "2.0.2,2.0.0";
            request.AddSection(SectionType.ServiceIdentification);
            request.AddSection(SectionType.OperationsMetadata);
            request.UpdateSequence = "7";
            request.AcceptFormats = "text/xml";
            return request;
        }

        /// <summary>
        /// CreateRequest must come before CreateResponse, which reads the reply to the WebRequest
        /// that CreateRequest returned. The operation is disposed after the parsed response is
        /// returned. MetadataTests also uses this helper.
        /// </summary>
        internal static GetCapabilitiesResponseBase Run(GetCapabilitiesRequestBase request)
        {
            using (GetCapabilitiesOperationBase operation = new GetCapabilitiesOperationBase())
            {
                WebRequest webRequest = operation.CreateRequest(request);
                return (GetCapabilitiesResponseBase)operation.CreateResponse(webRequest);
            }
        }

        /// <summary>
        /// Compares every parsed field with the canned capabilities document, including list values
        /// such as the two service versions and the single operation with its one parameter and one
        /// constraint.
        /// </summary>
        private static void AssertCapabilities(GetCapabilitiesResponseBase response)
        {
            Client.ServiceIdentification si = response.ServiceIdentification;
            Assert.Equal(new[] { "Test Catalogue" }, si.Title);
            Assert.Equal(new[] { "A catalogue served to the tests." }, si.Abstract);
            Assert.Equal(new[] { "alpha", "beta" }, si.Keywords);
            Assert.Equal("CSW", si.ServiceType);
            Assert.Equal(new[] { "2.0.2", "2.0.0" }, si.ServiceTypeVersion);
            Assert.Equal("NONE", si.Fees);
            Assert.Equal("Registered users", si.AccessConstraints);

            ServiceProvider sp = response.ServiceProvider;
            Assert.Equal("Test Provider", sp.Name);
            Assert.Equal("http://provider.test/", sp.Site);
            Assert.Equal("Ann Smith", sp.Contact.ResponsibleParty.IndividualName);
            Assert.Equal("Data Manager", sp.Contact.ResponsibleParty.PositionName);
            Assert.Equal("pointOfContact", sp.Contact.ResponsibleParty.Role);
            ContactInfo ci = sp.Contact.ContactInfo;
            Assert.Equal(new[] { "+41 31 000 00 00" }, ci.Telephone.Voice);
            Assert.Equal(new[] { "2 High Street" }, ci.Address.DeliveryPoint);
            Assert.Equal("Bern", ci.Address.City);
            Assert.Equal(new[] { "3000" }, ci.Address.PostalCode);
            Assert.Equal(new[] { "Switzerland" }, ci.Address.Country);
            Assert.Equal(new[] { "ann@provider.test" }, ci.Address.ElectronicMailAddress);

            OperationsMetadata om = response.OperationsMetadata;
            Operation op = Assert.Single(om.Operations);
            Assert.Equal("GetCapabilities", op.Name);
            Assert.Equal("http://provider.test/csw?", Assert.Single(op.Http.Gets).Url);
            Assert.Equal("http://provider.test/csw", Assert.Single(op.Http.Posts).Url);
            NamedWithValues parameter = Assert.Single(op.Parameters);
            Assert.Equal("sections", parameter.Name);
            Assert.Equal(new[] { "ServiceIdentification", "OperationsMetadata" }, parameter.Values);
            NamedWithValues constraint = Assert.Single(op.Constraints);
            Assert.Equal("PostEncoding", constraint.Name);
            Assert.Equal(new[] { "XML" }, constraint.Values);
            Assert.Equal("http://provider.test/repository", om.LanvarioExtendedCapabilities.RepositoryUrl);
        }

        /// <summary>
        /// Checks the XML form of the request. Service and updateSequence are attributes, and the
        /// comma-separated AcceptVersions is split into one Version element per value, in the given
        /// order.
        /// </summary>
        private static void AssertGetCapabilitiesBody(XElement element)
        {
            Assert.Equal(Ows + "GetCapabilities", element.Name);
            Assert.Equal("CSW", (string)element.Attribute("service"));
            Assert.Equal("7", (string)element.Attribute("updateSequence"));
            Assert.Equal(new[] { "2.0.2", "2.0.0" }, element.Elements(Ows + "AcceptVersions").Elements(Ows + "Version").Select(e => e.Value));
            Assert.Equal(new[] { "ServiceIdentification", "OperationsMetadata" }, element.Elements(Ows + "Sections").Elements(Ows + "Section").Select(e => e.Value));
            Assert.Equal(new[] { "text/xml" }, element.Elements(Ows + "AcceptFormats").Elements(Ows + "OutputFormat").Select(e => e.Value));
        }

        [Fact]
        public void Get_SendsKeyValuePairsAndParsesCapabilities()
        {
            using (TestServer server = new TestServer(TestServer.Capabilities))
            {
                GetCapabilitiesRequestBase request = NewRequest(ProtocolMethod.Get, server);
                // Replacing "7" tests escaping of query values: the space becomes %20, the
                // ampersand %26 and the slash in text/xml %2F. The commas joining list values stay
                // literal.
                request.UpdateSequence = "7 & 8";
                GetCapabilitiesResponseBase response = Run(request);

                // The parameter keys are upper-case and come in a fixed order, with SERVICE and
                // REQUEST first.
                Assert.Equal(
                    "?SERVICE=CSW&REQUEST=GetCapabilities&ACCEPTVERSIONS=2.0.2,2.0.0&SECTIONS=ServiceIdentification,OperationsMetadata&UPDATESEQUENCE=7%20%26%208&ACCEPTFORMATS=text%2Fxml",
                    server.Query);
                AssertCapabilities(response);
            }
        }

        [Fact]
        public void Post_SendsXmlBodyAndParsesCapabilities()
        {
            using (TestServer server = new TestServer(TestServer.Capabilities))
            {
                GetCapabilitiesResponseBase response = Run(NewRequest(ProtocolMethod.Post, server));

                // With Post, the request travels as a bare XML body sent as text/xml.
                Assert.Equal("text/xml", server.ContentType);
                AssertGetCapabilitiesBody(XElement.Parse(server.Body));
                AssertCapabilities(response);
            }
        }

        [Fact]
        public void PostSoap_SendsEnvelopeAndParsesReplyInEnvelope()
        {
            // The canned reply is wrapped in a SOAP body, so the client must unwrap it before
            // reading the capabilities.
            using (TestServer server = new TestServer(TestServer.InSoapBody(TestServer.Capabilities)))
            {
                GetCapabilitiesResponseBase response = Run(NewRequest(ProtocolMethod.PostSoap, server));

                XElement envelope = XElement.Parse(server.Body);
                Assert.Equal(Soap + "Envelope", envelope.Name);
                // The SOAP body holds exactly one element, the GetCapabilities request itself.
                AssertGetCapabilitiesBody(Assert.Single(envelope.Element(Soap + "Body").Elements()));
                AssertCapabilities(response);
            }
        }

        /// <summary>
        /// Overrides CreateRequest to call HandleRequest directly. With this override a PostSoap
        /// request is sent as a bare GetCapabilities body, and the plain reply is parsed.
        /// </summary>
        private class OperationWithoutNamespaces : GetCapabilitiesOperationBase
        {
            public override WebRequest CreateRequest(IRequest request)
            {
                return HandleRequest(request);
            }
        }

        [Fact]
        public void PostSoapWithoutNamespaces_SendsBodyWithoutEnvelope()
        {
            // The server here replies without a SOAP envelope, matching the bare request.
            using (TestServer server = new TestServer(TestServer.Capabilities))
            using (OperationWithoutNamespaces operation = new OperationWithoutNamespaces())
            {
                WebRequest webRequest = operation.CreateRequest(NewRequest(ProtocolMethod.PostSoap, server));
                AssertCapabilities((GetCapabilitiesResponseBase)operation.CreateResponse(webRequest));
                AssertGetCapabilitiesBody(XElement.Parse(server.Body));
            }
        }

        #region Error paths

        [Fact]
        public void ExceptionReport_GivesOwsServerExceptionWithCodeAndLocator()
        {
            using (TestServer server = new TestServer(ExceptionReport))
            {
                // The message holds the exception code followed by the locator in brackets, as in
                // MissingParameterValue[service].
                OwsServerException e = Assert.Throws<OwsServerException>(() => Run(NewRequest(ProtocolMethod.Get, server)));

                Assert.Contains("MissingParameterValue[service]", e.Message);
            }
        }

        [Fact]
        public void SoapFaultWithReport_GivesOwsServerException()
        {
            // Here the exception report sits in the detail of a SOAP fault, and the fault must
            // give the same OwsServerException as a bare report.
            string fault = TestServer.InSoapBody(
                "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>failed</faultstring>" +
                "<detail>" + ExceptionReport + "</detail></soap:Fault>");
            using (TestServer server = new TestServer(fault))
            {
                OwsServerException e = Assert.Throws<OwsServerException>(() => Run(NewRequest(ProtocolMethod.PostSoap, server)));

                Assert.Contains("MissingParameterValue[service]", e.Message);
            }
        }

        [Fact]
        public void ReplyThatIsNotXml_GivesOwsServerException()
        {
            using (TestServer server = new TestServer("Service unavailable"))
            {
                // A reply that cannot be parsed as XML must also surface as exactly an
                // OwsServerException.
                Assert.Throws<OwsServerException>(() => Run(NewRequest(ProtocolMethod.Get, server)));
            }
        }

        /// <summary>
        /// A request for another operation, GetRecords, used to check that the GetCapabilities
        /// operation refuses it.
        /// </summary>
        private class OtherRequest : AbstractRequest
        {
            public OtherRequest() : base(ProtocolMethod.Get, "http://127.0.0.1/", "CSW", "GetRecords") { }
        }

        [Fact]
        public void CreateRequest_NullOrOtherRequest_Throws()
        {
            using (GetCapabilitiesOperationBase operation = new GetCapabilitiesOperationBase())
            {
                Assert.Throws<ArgumentNullException>(() => operation.CreateRequest(null));
                // Assert.Throws matches the exact type, so a null request must give
                // ArgumentNullException and a request of another type a plain ArgumentException.
                Assert.Throws<ArgumentException>(() => operation.CreateRequest(new OtherRequest()));
            }
        }

        #endregion

        [Fact]
        public void BasicCredentialFromCredentialManager_AnswersServerDemandingBasic()
        {
            using (TestServer server = new TestServer(TestServer.Capabilities, "reader:secret"))
            {
                // GetLeftPart keeps scheme, host and port, so the credential is registered for the
                // whole server and matches the request URL beneath it.
                Uri site = new Uri(new Uri(server.Url).GetLeftPart(UriPartial.Authority));
                // This cache belongs to the process-wide default manager, so the entry is removed
                // in finally to keep it from reaching other tests.
                CredentialCache credentials = CredentialManager.DefaultCredentialManager.Credentials;
                credentials.Add(site, "Basic", new NetworkCredential("reader", "secret"));
                try
                {
                    AssertCapabilities(Run(NewRequest(ProtocolMethod.Get, server)));
                    // The server records the Authorization header it received, and that header
                    // must carry the Basic credential taken from the cache.
                    Assert.Equal("Basic cmVhZGVyOnNlY3JldA==", server.Authorization);
                }
                finally
                {
                    credentials.Remove(site, "Basic");
                }
            }
        }
    }
}
