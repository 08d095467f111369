using System.Xml;

namespace LANVARIO.Ogc.Filter
{
    /// <summary>
    /// A filter that can publish itself as OGC Filter Encoding 1.1 XML.
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// Publish this filter as Filter Encoding XML to an XML writer.
        /// </summary>
        /// <param name="xmlWriter">XML writer.</param>
        void PublishXml(XmlWriter xmlWriter);
    }
}
