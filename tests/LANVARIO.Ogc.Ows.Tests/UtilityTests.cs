/*
 * Exercises the client's XML helpers with xUnit. A three-entry NamespaceDictionary is formatted as
 * a GET-protocol string, written as xmlns attributes and enumerated. A small namespaced document
 * from Root drives the child-string, attribute and namespace-equivalence lookups. A final case
 * checks the three join forms of ReadOnlyStrings. Each fixture is rebuilt per call, so no state
 * passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using LANVARIO.Ogc.Ows.Client;
using Xunit;

namespace LANVARIO.Ogc.Ows.Tests
{
    public class UtilityTests
    {
        private static NamespaceDictionary ThreeNamespaces()
        {
            NamespaceDictionary namespaces = new NamespaceDictionary();
            // The default namespace goes in through AddNamespace with a null prefix. The tests
            // expect it to be written without a prefix, as xmlns(urn:default), and left out of
            // enumeration.
            namespaces.AddNamespace(null, "urn:default");
            namespaces.Add("a", "urn:a");
            namespaces.Add("b", "urn:b");
            return namespaces;
        }

        [Fact]
        public void NamespaceDictionary_FormatsForGetProtocol()
        {
            Assert.Equal("xmlns(urn:default),xmlns(a=urn:a),xmlns(b=urn:b)", ThreeNamespaces().FormatAsGetProtocolString());
        }

        [Fact]
        public void NamespaceDictionary_PublishesXmlAttributes()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("root", "urn:default");
                ThreeNamespaces().PublishAsXmlAttributes(writer);
                writer.WriteEndElement();
            }
            XElement root = XElement.Parse(sb.ToString());

            Assert.Equal("urn:default", root.GetDefaultNamespace().NamespaceName);
            Assert.Equal("urn:a", root.GetNamespaceOfPrefix("a").NamespaceName);
            Assert.Equal("urn:b", root.GetNamespaceOfPrefix("b").NamespaceName);
        }

        [Fact]
        public void NamespaceDictionary_CopiesItsPrefixedPairs()
        {
            // Copying the dictionary into a list enumerates it. Only the prefixed pairs appear, in
            // insertion order, and the default namespace is absent.
            Assert.Equal(new[] { "a", "b" }, new List<KeyValuePair<string, string>>(ThreeNamespaces()).Select(p => p.Key));
        }

        [Fact]
        public void NamespaceDictionary_SecondAddOfPrefix_Throws()
        {
            // Adding a prefix that is already present is expected to throw ArgumentException
            // rather than replace the URI.
            Assert.Throws<ArgumentException>(() => ThreeNamespaces().Add("a", "urn:other"));
        }

        private static XPathNavigator Root()
        {
            XmlDocument doc = new XmlDocument();
            // Prefixes x and y are both bound to urn:x for the equivalence test. The v values are
            // stored in the order b, c, a so that sorting can be told apart from document order,
            // and w has no namespace.
            doc.LoadXml("<r xmlns:x='urn:x' xmlns:y='urn:x' id='1'><x:v>b</x:v><x:v>c</x:v><x:v>a</x:v><w>z</w></r>");
            XPathNavigator nav = doc.CreateNavigator();
            // The navigator starts on the document node, so this moves it onto the r element,
            // which every lookup treats as the parent.
            nav.MoveToFirstChild();
            return nav;
        }

        [Fact]
        public void GetChildStrings_SortsDescendingAscendingOrNot()
        {
            // The expected arrays show three orders: descending with no flags, ascending with true
            // and false, and document order (b, c, a) with false alone.
            Assert.Equal(new[] { "c", "b", "a" }, Root().GetChildStrings("v", "urn:x"));
            Assert.Equal(new[] { "a", "b", "c" }, Root().GetChildStrings("v", "urn:x", true, false));
            Assert.Equal(new[] { "b", "c", "a" }, Root().GetChildStrings("v", "urn:x", false));
        }

        [Fact]
        public void GetChildString_ByNameAndByNamespaceUri()
        {
            // A qualified name is resolved through the element's prefixes. When there are several
            // matches, the first in document order is returned, here "b".
            Assert.Equal("b", Root().GetChildString("x:v"));
            Assert.Equal("z", Root().GetChildString("w"));
            Assert.Equal("b", Root().GetChildString("v", "urn:x"));
            // With no match in the given namespace the result is an empty string rather than null.
            Assert.Equal("", Root().GetChildString("v", "urn:other"));
        }

        [Fact]
        public void GetAttributeString_OfMissingAttribute_IsEmpty()
        {
            Assert.Equal("1", Root().GetAttributeString("id"));
            Assert.Equal("", Root().GetAttributeString("missing"));
        }

        [Fact]
        public void IsEquivalentNamespace_TwoPrefixesOfOneUri()
        {
            Assert.True(XmlUtilities.IsEquivalentNamespace("x", "y", Root()));
            // The xml prefix is bound to a URI other than urn:x, and the unbound p and q count as
            // not equivalent.
            Assert.False(XmlUtilities.IsEquivalentNamespace("x", "xml", Root()));
            Assert.False(XmlUtilities.IsEquivalentNamespace("p", "q", Root()));
        }

        [Fact]
        public void ReadOnlyStrings_JoinsAsParagraphParagraphsAndList()
        {
            ReadOnlyStrings strings = new ReadOnlyStrings(new[] { "a", "b", "c" });

            // The same three items are joined with ". ", with CRLF, and with ", ". No separator is
            // added after the last item.
            Assert.Equal("a. b. c", strings.Paragraph);
            Assert.Equal("a\r\nb\r\nc", strings.Paragraphs);
            Assert.Equal("a, b, c", strings.List);
        }
    }
}
