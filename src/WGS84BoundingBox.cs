using System;

namespace LANVARIO.Ogc.Ows
{
    /// <summary>
    /// Represents a WGS84 bounding box that is constructed from a string 
    /// (2 coordinates) from WGS84 (latitude/longitude)
    /// coordinate reference system.
    /// </summary>
    [Serializable]
    public class WGS84BoundingBox : BoundingBox
    {
        private const string _fixedCRS        = "epsg:4326";
        private const int    _fixedDimensions = 2;

        /// <summary>
        /// Default constructor
        /// </summary>
        public WGS84BoundingBox()
            : base()
        {
            // The CRS and dimension count are fixed after the base constructor runs; both setters
            // stay public, so callers can still change them later.
            CoordinateReferenceSystem = _fixedCRS;
            Dimensions                = _fixedDimensions;
        }

        /// <summary>
        /// Constructor allowing to initialize <see cref="BoundingBox.LowerCorner"/> and <see cref="BoundingBox.UpperCorner"/> 
        /// with the basic types.
        /// </summary>
        /// <param name="lowerCornerCoord1">first coordinate of lower corner</param>
        /// <param name="lowerCornerCoord2">second coordinate of lower corner</param>
        /// <param name="upperCornerCoord1">first coordinate of upper corner</param>
        /// <param name="upperCornerCoord2">second coordinate of upper corner</param>
        public WGS84BoundingBox(double lowerCornerCoord1, double lowerCornerCoord2, double upperCornerCoord1, double upperCornerCoord2)
            :base(lowerCornerCoord1, lowerCornerCoord2, upperCornerCoord1, upperCornerCoord2)
        {
            CoordinateReferenceSystem = _fixedCRS;
            Dimensions                = _fixedDimensions;
        }
    }
}
