namespace LANVARIO.Ogc.Filter
{
    /// <summary>
    /// The ogc:BBOX spatial filter.
    /// </summary>
    public class BBOX : SpatialFilter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName">The property the filter is applied to.</param>
        /// <param name="geometry">The geometry whose envelope the property must fall in.</param>
        public BBOX(PropertyName propertyName, IGeometryPublisher geometry)
            : base("BBOX", propertyName, geometry)
        {
        }
    }
}
