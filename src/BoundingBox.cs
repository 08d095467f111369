using System;
using System.Xml;
using System.Globalization;
using LANVARIO.Ogc.Filter;

namespace LANVARIO.Ogc.Ows
{
    /// <summary>
    /// Represents a bounding box in a specific Coordinate Reference System (CRS).
    /// </summary>
    [Serializable]
    public class BoundingBox : IGeometryPublisher
    {
        private string       _lowerCorner;
        private string       _upperCorner;
        private Point        _lowerCornerPoint;
        private Point        _upperCornerPoint;
        private string       _crs;
        private int          _dimensions = 2;

        /// <summary>
        /// Default constructor
        /// </summary>
        public BoundingBox()
        {
            _lowerCornerPoint = new Point();
            _upperCornerPoint = new Point();
        }

        /// <summary>
        /// Constructor allowing to initialize <see cref="LowerCorner"/> and <see cref="UpperCorner"/> 
        /// with the basic types.
        /// </summary>
        /// <param name="lowerCornerCoord1">first coordinate of lower corner</param>
        /// <param name="lowerCornerCoord2">second coordinate of lower corner</param>
        /// <param name="upperCornerCoord1">first coordinate of upper corner</param>
        /// <param name="upperCornerCoord2">second coordinate of upper corner</param>
		public BoundingBox(double lowerCornerCoord1, double lowerCornerCoord2, double upperCornerCoord1, double upperCornerCoord2)
		{
            // Only this constructor fills the corner strings; the default constructor leaves them
            // null, so ToString shows empty brackets until they are set.
            _lowerCornerPoint = new Point(lowerCornerCoord1, lowerCornerCoord2);
			_upperCornerPoint = new Point(upperCornerCoord1, upperCornerCoord2);

            // Point.ToString uses the invariant culture, so the strings parse back through
            // LowerCorner and UpperCorner.
            _lowerCorner = _lowerCornerPoint.ToString();
            _upperCorner = _upperCornerPoint.ToString();
		}

        /// <summary>
        /// Contains an ordered sequence of numbers representing the position of a direct position plus distance along a curve measured 
        /// from the curve's start point.
        /// </summary>
        public string LowerCorner
        {
            get { return _lowerCorner; }
            set 
            {
                // The array has one slot per dimension; only the first two values are copied into
                // the point, and any third coordinate stays in the string alone.
                double[] dd = new double[Dimensions];
                _lowerCorner = ValidatePositionType(value, Dimensions, dd);

                // With fewer than two dimensions the point is not updated, though the string is
                // still replaced.
                if( dd.Length > 1 ) { _lowerCornerPoint.X = dd[0]; _lowerCornerPoint.Y = dd[1]; }
            }
        }

        /// <summary>
        /// Contains an ordered sequence of numbers representing the position of a direct position plus distance along a curve measured 
        /// from the curve's start point.
        /// </summary>
        public string UpperCorner
        {
            get { return _upperCorner; }
            set 
            {
                double[] dd = new double[Dimensions];
                _upperCorner = ValidatePositionType(value, Dimensions, dd);

                if( dd.Length > 1 ) { _upperCornerPoint.X = dd[0]; _upperCornerPoint.Y = dd[1]; }
            }
        }

        /// <summary>
        /// Coordinate Reference System in which bounding box coordinates are expressed.
        /// </summary>
        public string CoordinateReferenceSystem
        {
            get { return _crs; }
            set { _crs = value; }
        }

        /// <summary>
        /// Num of dimension of the Coordinate Reference System
        /// (default value = 2)
        /// </summary>
        public int Dimensions
        {
            get { return _dimensions; }
            set { _dimensions = value; }
        }

        /// <summary>
        /// A Point (X, Y) containing the position of the lower corner of
        /// the bounding box.
        /// </summary>
        public Point LowerCornerXY { get { return _lowerCornerPoint; } }

        /// <summary>
        /// A Point (X, Y) containing the position of the upper corner of
        /// the bounding box.
        /// </summary>
        public Point UpperCornerXY { get { return _upperCornerPoint; } }

        /// <summary>
        /// Validates a string by splitting it into tokens according to the passed 
        /// dimensions. The tokens are parsed into doubles and placed into
        /// the passed double array.
        /// </summary>
        /// <param name="positionType">String.</param>
        /// <param name="numDimensions">Number of dimensions to expect in string.</param>
        /// <param name="dd">Double array to be populated with parsed doubles.</param>
        /// <returns>The trimmed <paramref name="positionType"/> if valid.</returns>
        /// <exception cref="FormatException">If the string cannot be parsed into tokens</exception>
        protected static string ValidatePositionType(string positionType, int numDimensions, double[] dd)
        {
            if (positionType == null)
            {
                throw new ArgumentNullException("positionType");
            }

            // A space is put before each minus sign that does not follow an exponent's 'e' or 'E',
            // so "10-5" becomes "10 -5" and parses as two numbers, while "1e-5" stays whole.
            positionType = System.Text.RegularExpressions.Regex.Replace(positionType, "(?<![eE])-", " -");

            const char DELIM = ' ';

            char[] delimiters = { DELIM };
            positionType = positionType.Trim();

            // The split is capped at numDimensions, so extra coordinates stay in the last token
            // and make its parse throw a FormatException; empty tokens between repeated spaces,
            // e.g. in "1  -2 3", are skipped.
            string[] sd = positionType.Split(delimiters, numDimensions, StringSplitOptions.RemoveEmptyEntries);

            int i = 0;
            foreach (string s in sd)
            {
                // Parsing uses the invariant culture, so the decimal point must be '.', e.g. "2.5
                // 45.1".
                dd[i++] = double.Parse
                    (s, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            return positionType;
        }

        /// <summary>
        /// Publish this bounding box features as Gml to an XML writer.
        /// </summary>
        /// <param name="xmlWriter">XML writer.</param>
        public virtual void PublishGml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("gml", "Envelope", "http://www.opengis.net/gml");

            // Srs is optional 
            if (CoordinateReferenceSystem != null)
            {
                // The dimension attribute is written only when a CRS is set, together with
                // srsName.
                xmlWriter.WriteAttributeString("srsName", CoordinateReferenceSystem);
                xmlWriter.WriteAttributeString("srsDimension", _dimensions.ToString());
            }

            // Coordinates come from the points, not the strings, and XmlConvert writes them in
            // invariant form, e.g. 2.5 as "2.5".
            xmlWriter.WriteElementString("gml", "lowerCorner", null,
                string.Format("{0} {1}", XmlConvert.ToString(_lowerCornerPoint.X), XmlConvert.ToString(_lowerCornerPoint.Y)));
            xmlWriter.WriteElementString("gml", "upperCorner", null,
                string.Format("{0} {1}", XmlConvert.ToString(_upperCornerPoint.X), XmlConvert.ToString(_upperCornerPoint.Y)));

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Creates a BBOX filter using this geometry as the filter.
        /// </summary>
        /// <param name="filterType">Specifies which filter (BBOX, INTERSECT, OVERLAP , etc.) to construct.</param>
        /// <returns>The spatial filter created.</returns>
        /// <remarks>Uses the <see cref="SpatialFilterFactory.CreateFilter(FilterType,PropertyName,IGeometryPublisher)"/>.</remarks>
        /// <exception cref="NotSupportedException">If the filterType is invalid.</exception>
        public IFilter CreateBoundingBoxFilter(FilterType filterType)
        {
            // The filter targets the ows:BoundingBox property, the same name BoundingBoxFilter
            // uses.
            PropertyName prop = new PropertyName(
                "http://www.opengis.net/ows", "BoundingBox", "ows");

            return SpatialFilterFactory.CreateFilter(filterType, prop, this);
        }

        /// <summary>
        /// Creates a string containing this bounding box information.
        /// </summary>
        /// <returns>String containing [<see cref="LowerCorner"/>],[<see cref="UpperCorner"/>] : <see cref="CoordinateReferenceSystem"/></returns>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(CoordinateReferenceSystem))
            {
                return string.Format("[{0}],[{1}]", LowerCorner, UpperCorner);
            }
            else
            {
                return string.Format("[{0}],[{1}] : {2}", LowerCorner, UpperCorner, CoordinateReferenceSystem);
            }
        }

        #region Nested Types

        /// <summary>
        /// Generic representation of a point (X, Y).
        /// </summary>
        [Serializable]
        public class Point
        {
            /// <summary>
            /// Get or sets the 'X' value of the Point.
            /// </summary>
            public double X { get; set; }
            
            /// <summary>
            /// Get or sets the 'Y' value of the Point.
            /// </summary>
            public double Y { get; set; }

            /// <summary>
            /// Default constructor 
            /// </summary>
            public Point()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="x">The 'X' value of the Point.</param>
            /// <param name="y">The 'Y' value of the Point.</param>
            public Point(double x, double y)
            {
                X = x;
                Y = y;
            }
            
            /// <summary>
            /// Returns a string representation of the current instance.
            /// </summary>
            /// <returns>The string representation of the current 
            /// instance.</returns>
            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", X, Y);
            }
        }
    
        #endregion
    }
}
