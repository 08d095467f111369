using System.Xml;
using LANVARIO.Ogc.Ows;

namespace LANVARIO.Ogc.Filter
{
    /// <summary>
    /// A spatial operator applied to a property name and a geometry.
    /// </summary>
    public class SpatialFilter : IFilter
    {
        private string             _operator;
        private PropertyName       _propertyName;
        private IGeometryPublisher _geometry;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="spatialOperator">Local name of the ogc operator element (BBOX, Intersects, ...).</param>
        /// <param name="propertyName">The property the filter is applied to.</param>
        /// <param name="geometry">The geometry the property is compared with.</param>
        public SpatialFilter(string spatialOperator, PropertyName propertyName, IGeometryPublisher geometry)
        {
            _operator     = spatialOperator;
            _propertyName = propertyName;
            _geometry     = geometry;
        }

        /// <summary>
        /// Publish this filter as its ogc operator element, holding the property name and the
        /// geometry's Gml.
        /// </summary>
        /// <param name="xmlWriter">XML writer.</param>
        public void PublishXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("ogc", _operator, Common.OGC_NAMESPACE_URI);
            _propertyName.PublishXml(xmlWriter);
            _geometry.PublishGml(xmlWriter);
            xmlWriter.WriteEndElement();
        }
    }
}
