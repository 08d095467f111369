using System;

namespace LANVARIO.Ogc.Filter
{
    /// <summary>
    /// Creates the spatial filter of a <see cref="FilterType"/>.
    /// </summary>
    public static class SpatialFilterFactory
    {
        /// <summary>
        /// Creates a spatial filter.
        /// </summary>
        /// <param name="filterType">Specifies which filter to construct.</param>
        /// <param name="propertyName">The property the filter is applied to.</param>
        /// <param name="geometry">The geometry the property is compared with.</param>
        /// <returns>The spatial filter created.</returns>
        /// <exception cref="NotSupportedException">If the filterType is invalid.</exception>
        public static IFilter CreateFilter(FilterType filterType, PropertyName propertyName, IGeometryPublisher geometry)
        {
            switch (filterType)
            {
                case FilterType.BBOX:
                    return new BBOX(propertyName, geometry);
                case FilterType.INTERSECT:
                    return new SpatialFilter("Intersects", propertyName, geometry);
                case FilterType.OVERLAP:
                    return new SpatialFilter("Overlaps", propertyName, geometry);
                default:
                    throw new NotSupportedException(filterType.ToString());
            }
        }
    }
}
