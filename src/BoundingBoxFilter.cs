using LANVARIO.Ogc.Filter;

namespace LANVARIO.Ogc.Ows
{
    /// <summary>
    /// This filter requests features within a BoundingBox.
    /// </summary>
    public class BoundingBoxFilter : BBOX
    {
        /// <summary>
        /// Creates a BoundingBoxFilter using a 'boundingBox' (often initialize by DataSetDescription report).
        /// </summary>
        /// <param name="boundingBox">The ows:BoundingBox.</param>
        public BoundingBoxFilter(BoundingBox boundingBox)
            : base(new PropertyName("http://www.opengis.net/ows", "BoundingBox", "ows"), boundingBox)
        {
        }
    }
}
