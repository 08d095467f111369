/*
 * Checks how BoundingBox parses corner strings into XY points, rejects a corner with too many
 * numbers, publishes a WGS84 box as a GML envelope and formats itself as text.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace LANVARIO.Ogc.Ows.Tests
{
    public class BoundingBoxTests
    {
        private static readonly XNamespace Gml = "http://www.opengis.net/gml";

        /// <summary>
        /// Both corners get the same string, so each case checks one parse through both properties.
        /// "10-5" shows that a minus sign also ends the first number, giving 10 and -5. "1 -2 -3"
        /// with three dimensions gives X 1 and Y -2, and the third number does not enter the XY
        /// point.
        /// </summary>
        [Theory]
        [InlineData("-10.5 -20", 2, -10.5, -20)]
        [InlineData("10-5", 2, 10, -5)]
        [InlineData("20 1e-5", 2, 20, 0.00001)]
        [InlineData("1 -2 -3", 3, 1, -2)]
        public void CornerFromString_GivesPoint(string corner, int dimensions, double x, double y)
        {
            BoundingBox box = new BoundingBox();
            box.Dimensions = dimensions;
            box.LowerCorner = corner;
            box.UpperCorner = corner;

            Assert.Equal(x, box.LowerCornerXY.X);
            Assert.Equal(y, box.LowerCornerXY.Y);
            Assert.Equal(x, box.UpperCornerXY.X);
            Assert.Equal(y, box.UpperCornerXY.Y);
        }

        [Fact]
        public void CornerWithMoreNumbersThanDimensions_Throws()
        {
            // A box whose Dimensions is left unset rejects three numbers with a FormatException.
            Assert.Throws<FormatException>(() => new BoundingBox().LowerCorner = "1 2 3");
        }

        [Fact]
        public void Wgs84BoundingBox_PublishesEnvelopeInEpsg4326()
        {
            // No CRS is set, yet the published envelope carries srsName epsg:4326 and srsDimension
            // 2.
            WGS84BoundingBox box = new WGS84BoundingBox();
            box.LowerCorner = "-180 -90";
            box.UpperCorner = "180 1e-5";

            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                box.PublishGml(writer);
            }
            XElement envelope = XElement.Parse(sb.ToString());

            Assert.Equal(Gml + "Envelope", envelope.Name);
            Assert.Equal("epsg:4326", (string)envelope.Attribute("srsName"));
            Assert.Equal("2", (string)envelope.Attribute("srsDimension"));
            Assert.Equal("-180 -90", (string)envelope.Element(Gml + "lowerCorner"));
            // The upper corner is compared as numbers because 1e-5 may be written back in another
            // text form. The lower corner is compared as text.
            string[] upper = ((string)envelope.Element(Gml + "upperCorner")).Split(' ');
            Assert.Equal(180, XmlConvert.ToDouble(upper[0]));
            Assert.Equal(0.00001, XmlConvert.ToDouble(upper[1]));
        }

        [Fact]
        public void ToString_ShowsCornersAndCrsWhenSet()
        {
            BoundingBox box = new BoundingBox();
            box.LowerCorner = "1 2";
            box.UpperCorner = "3 4";
            // Without a CRS the text is just the two bracketed corners. Once a CRS is set, " : "
            // and the CRS are appended.
            Assert.Equal("[1 2],[3 4]", box.ToString());

            box.CoordinateReferenceSystem = "EPSG:2056";
            Assert.Equal("[1 2],[3 4] : EPSG:2056", box.ToString());
        }
    }
}
