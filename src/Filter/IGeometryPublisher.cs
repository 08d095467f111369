using System.Xml;

namespace LANVARIO.Ogc.Filter
{
    /// <summary>
    /// A geometry that can publish itself as GML, so that a spatial filter can hold it.
    /// </summary>
    public interface IGeometryPublisher
    {
        /// <summary>
        /// Publish this geometry as Gml to an XML writer.
        /// </summary>
        /// <param name="xmlWriter">XML writer.</param>
        void PublishGml(XmlWriter xmlWriter);
    }
}
