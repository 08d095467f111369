/*
 * Checks that spatial filters built from a BoundingBox publish the expected OGC Filter XML. That
 * XML is an operator element named after the FilterType, holding an ogc:PropertyName for
 * ows:BoundingBox and a gml:Envelope with the box's CRS and corners. It also covers an undefined
 * FilterType and the message text of OwsServerException.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using LANVARIO.Ogc.Filter;
using LANVARIO.Ogc.Ows;
using LANVARIO.Ogc.Ows.Client;
using Xunit;

namespace LANVARIO.Ogc.Ows.Tests
{
    public class FilterTests
    {
        private static readonly XNamespace Ogc = "http://www.opengis.net/ogc";
        private static readonly XNamespace Gml = "http://www.opengis.net/gml";

        private static BoundingBox CreateBox()
        {
            BoundingBox box = new BoundingBox();
            box.CoordinateReferenceSystem = "EPSG:4326";
            box.LowerCorner = "-10.5 20";
            box.UpperCorner = "30 40.25";
            return box;
        }

        /// <summary>
        /// The writer is disposed before parsing so that all written XML is flushed into the
        /// builder.
        /// </summary>
        private static XElement Publish(IFilter filter)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                filter.PublishXml(writer);
            }
            return XElement.Parse(sb.ToString());
        }

        [Theory]
        [InlineData(FilterType.BBOX, "BBOX")]
        [InlineData(FilterType.INTERSECT, "Intersects")]
        [InlineData(FilterType.OVERLAP, "Overlaps")]
        public void CreateBoundingBoxFilter_PublishesOperatorPropertyAndEnvelope(FilterType filterType, string operatorName)
        {
            // Each FilterType maps to its operator element name, e.g. INTERSECT gives Intersects.
            AssertSpatialFilter(Publish(CreateBox().CreateBoundingBoxFilter(filterType)), operatorName);
        }

        [Fact]
        public void BoundingBoxFilter_PublishesBBox()
        {
            AssertSpatialFilter(Publish(new BoundingBoxFilter(CreateBox())), "BBOX");
        }

        [Fact]
        public void CreateBoundingBoxFilter_UndefinedType_Throws()
        {
            // 42 matches no enum member, so it reaches the throwing default case.
            Assert.Throws<NotSupportedException>(() => CreateBox().CreateBoundingBoxFilter((FilterType)42));
        }

        [Fact]
        public void OwsServerException_MessageHoldsResourceAndServerText()
        {
            string message = new OwsServerException("NoApplicableCode[layer]").Message;

            // The message is a fixed prefix followed by the text passed to the constructor.
            Assert.Equal("A Server exception was encountered in the processing of the test. NoApplicableCode[layer]", message);
        }

        private static void AssertSpatialFilter(XElement filter, string operatorName)
        {
            Assert.Equal(Ogc + operatorName, filter.Name);
            XElement[] children = filter.Elements().ToArray();
            // There must be exactly two children, in order: the property name first, then the
            // envelope.
            Assert.Equal(2, children.Length);

            XElement property = children[0];
            Assert.Equal(Ogc + "PropertyName", property.Name);
            Assert.Equal("ows:BoundingBox", property.Value);
            // The ows prefix used in the property value must be declared in scope on the
            // PropertyName element, so that a reader can resolve the qualified name.
            Assert.Equal("http://www.opengis.net/ows", property.GetNamespaceOfPrefix("ows").NamespaceName);

            XElement envelope = children[1];
            Assert.Equal(Gml + "Envelope", envelope.Name);
            Assert.Equal("EPSG:4326", (string)envelope.Attribute("srsName"));
            Assert.Equal("-10.5 20", (string)envelope.Element(Gml + "lowerCorner"));
            Assert.Equal("30 40.25", (string)envelope.Element(Gml + "upperCorner"));
        }
    }
}
