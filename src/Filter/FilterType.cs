namespace LANVARIO.Ogc.Filter
{
    /// <summary>
    /// The spatial filters that <see cref="SpatialFilterFactory"/> constructs.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// ogc:BBOX
        /// </summary>
        BBOX,
        /// <summary>
        /// ogc:Intersects
        /// </summary>
        INTERSECT,
        /// <summary>
        /// ogc:Overlaps
        /// </summary>
        OVERLAP
    };
}
