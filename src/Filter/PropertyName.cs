using System.Xml;
using LANVARIO.Ogc.Ows;

namespace LANVARIO.Ogc.Filter
{
    /// <summary>
    /// The ogc:PropertyName a filter is applied to, as a qualified name.
    /// </summary>
    public class PropertyName
    {
        private string _namespaceUri;
        private string _name;
        private string _prefix;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="namespaceUri">Namespace URI of the property.</param>
        /// <param name="name">Local name of the property.</param>
        /// <param name="prefix">Prefix bound to <paramref name="namespaceUri"/>.</param>
        public PropertyName(string namespaceUri, string name, string prefix)
        {
            _namespaceUri = namespaceUri;
            _name         = name;
            _prefix       = prefix;
        }

        /// <summary>
        /// Publish this property name as an ogc:PropertyName to an XML writer; the prefix of the
        /// name is declared on the element.
        /// </summary>
        /// <param name="xmlWriter">XML writer.</param>
        public void PublishXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("ogc", "PropertyName", Common.OGC_NAMESPACE_URI);
            xmlWriter.WriteAttributeString("xmlns", _prefix, null, _namespaceUri);
            xmlWriter.WriteString(string.Format("{0}:{1}", _prefix, _name));
            xmlWriter.WriteEndElement();
        }
    }
}
