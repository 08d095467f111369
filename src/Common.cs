using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace LANVARIO.Ogc.Ows
{
    /// <summary>
    /// Common elements used in the OWS namespace.
    /// </summary>
    internal class Common
    {
        /// <summary>
        /// GetCapabilities atribute allowed in capabilities.
        /// </summary>
        public const string GET_CAPABILITIES = "GetCapabilities";

        /// <summary>
        /// Supported Version of the OWS capabilities.
        /// </summary>
        public const string OWS_VERSION = "1.0.0";

        /// <summary>
        /// OWS Namespace URI, as in xmlns:ows=&quot;...&quot;
        /// </summary>
        public const string OWS_NAMESPACE_URI   = "http://www.opengis.net/ows";

        /// <summary>
        /// OGC Namespace URI, as in xmlns:ogc=&quot;...&quot;
        /// </summary>
        public const string OGC_NAMESPACE_URI   = "http://www.opengis.net/ogc";

        /// <summary>
        /// DC Namespace URI, as in xmlns:dc=&quot;...&quot;
        /// </summary>
        public const string DC_NAMESPACE_URI    = "http://purl.org/dc/elements/1.1/";

        /// <summary>
        /// DC Namespace URI, as in xmlns:dct=&quot;...&quot;
        /// </summary>
        public const string DCT_NAMESPACE_URI   = "http://purl.org/dc/terms";

        /// <summary>
        /// GML Namespace URI, as in xmlns:gml=&quot;...&quot;
        /// </summary>
        public const string GML_NAMESPACE_URI   = "http://www.opengis.net/gml";

        /// <summary>
        /// XSI Namespace URI, as in xmlns:XSI=&quot;...&quot;
        /// </summary>
        public const string XSI_NAMESPACE_URI   = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>Envelope Namespace for Soap 1.1</summary>
        public const string SOAP11_NAMESPACE_URI = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>Content Type for posts using Soap 1.1.</summary>
        public const string SOAP11_CONTENT_TYPE = "text/xml";  

        /// <summary>Envelope Namespace for Soap 1.2</summary>
        public const string SOAP12_NAMESPACE_URI = "http://www.w3.org/2003/05/soap-envelope";

        /// <summary>Content Type for posts using Soap 1.2.</summary>
        public const string SOAP12_CONTENT_TYPE = "application/soap+xml";  

        /// <summary>
        /// Content Type for posts
        /// </summary>
        public const string CONTENT_TYPE_XML = "text/xml";

        /// <summary>
        /// Content Type for Soap posts. Changed from application/soap+xml to 
        /// text/xml to work with Mapserver
        /// </summary>
        public const string CONTENT_TYPE_SOAP_XML = "text/xml";

        /// <summary>Envelope Namespace for Soap 1.1</summary>
        public const string ENV_NAMESPACE_URI = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>HTTP POST request method</summary>
        public const string HTTP_POST = "Post";

        /// <summary>
        /// No summary is given; these keys are "prefix:name" forms for gco elements.
        /// </summary>
        public const string GCO_CHARSTRING_KEY = "gco:CharacterString";
        public const string GCO_DATE_KEY       = "gco:Date";

        // Codelists like gmd:MD_ScopeCode
		/// <summary>codeList value</summary>
		public const string MD_ScopeCodecodeList = "MD_ScopeCode codeList=http://www.isotc211.org/2005/resources/codeList.xml#MD_ScopeCode codeListValue=dataset";
        
		/// <summary>codeList value</summary>
		public const string MD_ProgressCodeList  = "MD_ProgressCode codeList=http://www.isotc211.org/2005/resources/codeList.xml#MD_ProgressCode codeListValue=completed";
		
		/// <summary>codeList value</summary>
		public const string MD_KeywordTypeCode   = "MD_KeywordTypeCode codeList=http://metadata.dgiwg.org/codelistRegistry?MD_KeywordTypeCode codeListValue=theme";

        /// <summary>codeList value</summary>
		public const string MD_KeywordTypeCode2   = "MD_KeywordTypeCode codeList=http://metadata.dgiwg.org/codelistRegistry?MD_KeywordTypeCode codeListValue=place";

        private bool _namespacesInited;
        /// <summary>
        /// Each Common instance has its own manager and name table, so namespaces one response adds
        /// do not leak into another.
        /// </summary>
        private XmlNamespaceManager _namespaces = new XmlNamespaceManager(new NameTable());

        /// <summary>Constructor</summary>
        public Common()
        {
        }

        /// <summary>
        /// Adds the common namespace definitions.
        /// </summary>
        /// <param name="namespaces">The namespace manager to initialize</param>
        protected virtual void InitNamespaces(XmlNamespaceManager namespaces)
        {
            // An override should call the base or set _namespacesInited itself, or Namespaces will
            // run InitNamespaces again on every read.
            namespaces.AddNamespace("ows", OWS_NAMESPACE_URI);
            namespaces.AddNamespace("ogc", OGC_NAMESPACE_URI);
            namespaces.AddNamespace("dc",  DC_NAMESPACE_URI); 
            namespaces.AddNamespace("dct", DCT_NAMESPACE_URI);
            namespaces.AddNamespace("gml", GML_NAMESPACE_URI);
            namespaces.AddNamespace("xsi", XSI_NAMESPACE_URI);
            namespaces.AddNamespace("env", ENV_NAMESPACE_URI);
            _namespacesInited = true;
        }

        /// <summary>
        /// Manager for common namespaces.
        /// </summary>
        public XmlNamespaceManager Namespaces
        {
            get
            {
                // Filled in on first read, so a subclass override of InitNamespaces takes effect.
                if (_namespacesInited == false) InitNamespaces(_namespaces);
                return _namespaces;
            }
        }

        /// <summary>
        /// Creates a clone of the Namespaces associated with the Service.
        /// </summary>
        /// <returns>A new namespace manager holding the same namespaces.</returns>
        /// <exception cref="ArgumentException">This exception may 
        /// be ignored.</exception>
        public XmlNamespaceManager NamespacesClone()
        {
            XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());

            // Enumeration also returns the built-in "xml" and "xmlns" prefixes; "xmlns" is
            // skipped, and re-adding "xml" throws the ArgumentException that is caught.
            foreach (string name in Namespaces)
            {
                try 
                {
                    if (0 != string.CompareOrdinal("xmlns", name))
                    {
                        manager.AddNamespace(name, Namespaces.LookupNamespace(name));
                    }
                }
                catch (ArgumentException) {}
            }    

            return manager;
        }

        /// <summary>
        /// Concatenates a sequence of string values into a string.
        /// </summary>
        /// <param name="values">Enumerates string.</param>
        /// <param name="delim">Delimiter to separate values.</param>
        /// <returns>String containing values.</returns>
        public static string ConcatStringValues(IEnumerable values, char delim)
        {
            StringBuilder sb   = new StringBuilder();
        
            bool          first = true;
            foreach (object val in values)
            {
                if( first == true )
                {
                    first = false;
                }
                else
                {
                    sb.Append(delim);
                }
                // Each value's ToString is used; a null entry throws a NullReferenceException, and
                // an empty sequence gives "".
                sb.Append(val.ToString());
            }

            return sb.ToString();
        }
    }
}
