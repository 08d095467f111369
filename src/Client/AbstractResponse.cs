using System;
using System.Net;
using System.Xml;
using System.Xml.XPath;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// The Abstract class for getCapabilities operations
    /// </summary>
    public abstract class AbstractResponse : IResponse
    {
        //##################################################
        //# MEMBERS.
        //##################################################
        #region Variables Membres

        /// <summary>
        /// The response for the operation issued to the Ows server
        /// and will be used to soap (or unsoap) the results and produce a new
        /// XML element and type that will be read by the overloaded ParseResults()
        /// method.
        /// </summary>
        private WebResponse              _webResponse;

        /// <summary>
        /// Manages how to resolve the namespace encoded in the XML.
        /// </summary>
        private XmlNamespaceManager      _namespaces;
        /// <summary>
        /// Kept apart from _namespaces so that a subclass can set its defaults before the working
        /// manager first takes them.
        /// </summary>
        private XmlNamespaceManager      _defaultNamespaces;

        /// <summary>
        /// Set only by UpdateFromWebResponse, after the reply has loaded as XML; it stays null if
        /// loading fails.
        /// </summary>
        private string                   _rawResponse;

        #endregion


        //##################################################
        //# CTOR.
        //##################################################

        /// <summary>
        /// Default constructor required for serialization.
        /// </summary>
        protected AbstractResponse()
        {
        }

        /// <summary>
        /// Ctor from a WebRequest.
        /// </summary>
        /// <param name="webResponse">The webReponse that was sent
        /// from the server as a response to our request.</param>
        protected AbstractResponse(WebResponse webResponse)
        {
            // Parsing reads the reply stream, so a response object cannot be made without a web
            // response.
            if (webResponse == null)
            {
                throw new ArgumentNullException("webResponse");
            }

            _webResponse = webResponse;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~AbstractResponse()
        {
            // Closing in the finalizer frees the connection when the response was never closed by
            // its owner.
            if (_webResponse != null)
            {
                _webResponse.Close();
            }
        }

        #region Propriete

        /// <summary>
        /// The raw XML response of the request, if available.
        /// </summary>
        public string RawResponse
        {
            get { return _rawResponse; }

            protected set { _rawResponse = value; }
        }

        #endregion

        #region Propriete


        /// <summary>
        /// Gets the web response.
        /// </summary>
        public WebResponse WebResponse
        {
            get { return _webResponse; }
        }

        /// <summary>
        /// Pre-set default namespaces.
        /// </summary>
        public XmlNamespaceManager Namespaces
        {
            get
            {
                // The working manager is the same object as DefaultNamespaces, so namespaces added
                // from a reply also appear in the defaults.
                if (_namespaces == null)
                {
                    _namespaces = DefaultNamespaces;
                }
                return _namespaces;
            }
        }

        /// <summary>
        /// Gets or sets the default namespaces used to parse OWS Response.
        /// </summary>
        protected internal XmlNamespaceManager DefaultNamespaces
        {
            get
            {
                if (_defaultNamespaces == null)
                {
                    // Built lazily on first use so that an override of SetDefaultNamespaces can
                    // supply other namespaces.
                    SetDefaultNamespaces();
                }
                return _defaultNamespaces;
            }
            set { _defaultNamespaces = value; }
        }

        #endregion

        //##################################################
        //# Accessor.
        //##################################################

        /// <summary>
        /// Initialized the default Namespaces to
        /// use while decoding the response.
        /// </summary>
        protected virtual void SetDefaultNamespaces()
        {
            Common c = new Common();
            DefaultNamespaces = c.Namespaces;
        }

        /// <summary>
        /// This function is the one that starts the decoding process of 
        /// the web response. The web response is than decoded according
        /// to the internal ReadResults method that is overriden in the derived
        /// classes.
        /// </summary> 
        protected internal void UpdateFromWebResponse()
        {
            XmlDocument responseDoc = new XmlDocument();

            try
            {
                // A body that is not XML (for example an image or an HTML error page) is reported
                // as a server exception that wraps the parser error.
                responseDoc.Load(WebResponse.GetResponseStream());
            }
            catch (Exception e)
            {
                throw new OwsServerException(e.Message, e);
            }

            // The raw text is kept before SOAP decoding so callers can see the full reply,
            // envelope included.
            RawResponse = responseDoc.InnerXml;

            IXPathNavigable unsoappedDoc = SoapDecode(responseDoc.DocumentElement);

            ParseResults(unsoappedDoc);
        }
		
		/// <summary>
		/// Unsoaps the results retrieved from <see cref="LANVARIO.Ogc.Ows.Client.AbstractOperation.CreateResponse"/>.
		/// </summary>
		/// <param name="element">The element to unsoap.</param>
		/// <returns>An XMLElement that is similar to one of the Responses in the  namespace that was generated by raw WebRequest.</returns>
        protected IXPathNavigable SoapDecode(IXPathNavigable element)
        {
            // Prefixes declared in the reply are added first, so the reply's own envelope prefix
            // can be resolved in FindChild.
            UpdateNamespaces(element);
            XPathNavigator nav = element.CreateNavigator();

            // Only SOAP 1.1 envelopes are unwrapped; any other root, SOAP 1.2 included, goes on to
            // ParseResults unchanged.
            if (String.Compare(nav.NamespaceURI, Common.SOAP11_NAMESPACE_URI, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return element;
            }

            string prefix = nav.Prefix;

            // The Body is looked up with the envelope's own prefix, which works whatever prefix
            // the server chose.
            nav = FindChild(element, prefix, "Body");
            if (nav == null)
            {
                return element;
            }

            OwsException oe = null;
            XPathNavigator faultNav = FindChild(nav, prefix, "Fault");
            if (faultNav != null)
            {
                // find <detail>
                XPathNavigator detailNav = FindChild(faultNav, "detail");
                if (detailNav != null)
                {
                    IXPathNavigable reportNav = FindChild(detailNav, "ows", "ExceptionReport");
                    if (reportNav != null)
                    {
                        // An ows:ExceptionReport in the fault detail always throws from
                        // HandleOwsExceptionReport, so the code below runs only for other faults.
                        HandleOwsExceptionReport(reportNav);
                    }
                    else
                    {
                        oe = new OwsServerException(detailNav.Value);
                    }
                }

                // With no detail, the message is the whole text content of the Fault element.
                if (oe == null)
                {
                    oe = new OwsServerException(faultNav.Value);
                }

                throw oe;
            }

            // The navigator moves to the first child of Body, which is the payload; an empty Body
            // leaves it on Body itself.
            nav.MoveToFirstChild();
            return nav;
        }

        #region Methodes

		/// <summary>
		/// Parses the raw generic XML document Response into
		/// a precoded Response.
		/// </summary>
		/// <param name="element">The XMLElement to parse.</param>
		/// <remarks>The Element is retrieved from the 
		/// <see cref="LANVARIO.Ogc.Ows.Client.AbstractOperation.CreateResponse"/>
		/// method.</remarks>
        protected virtual void ParseResults(IXPathNavigable element)
        {
            UpdateNamespaces(element);

            XPathNavigator nav = element.CreateNavigator();
            // Both the OWS and the older WMS report root names are accepted, compared without
            // regard to case; any other root is left to subclasses.
            if ( (String.Compare(nav.LocalName, "ExceptionReport", StringComparison.OrdinalIgnoreCase) == 0) ||
                (String.Compare(nav.LocalName, "ServiceExceptionReport", StringComparison.OrdinalIgnoreCase) == 0) )
            {
                HandleOwsExceptionReport(element);
            }
        }

        /// <summary>
        /// Exception Report handling. Extracts exception details from the OWS 
        /// ExceptionReport element and wraps it in a OwsServerException exception.
        /// </summary>
        /// <param name="exceptionReportNode">Node containing the OWS ExceptionReport element</param>
        /// <exception cref="LANVARIO.Ogc.Ows.OwsException">Always.</exception>
        protected void HandleOwsExceptionReport(IXPathNavigable exceptionReportNode)
        {
            // See if we can find the Exception element
            string message = null;

            // Only the first ows:Exception is reported; further ones in the same report are
            // ignored.
            IXPathNavigable exceptionNode = FindChild(exceptionReportNode, "ows", "Exception");
            if (exceptionNode != null)
            {
                XPathNavigator singleExceptionNav = exceptionNode.CreateNavigator();

                // We format a string that contains 'Exception code' [reason why | locator].
                // Find exception code and reason
                string exCode = XmlUtilities.GetAttributeString(singleExceptionNav, "exceptionCode");
                // Message builds as code[locator], e.g. exceptionCode "MissingParameterValue" with
                // locator "layers" gives "MissingParameterValue[layers]".
                message += exCode;

                // Locator is optional
                string exceptionLocator = XmlUtilities.GetAttributeString(singleExceptionNav, "locator");
                if (!String.IsNullOrEmpty(exceptionLocator))
                {
                    message = message + "[" + exceptionLocator + "]";
                }

                // locator typically specifies the parameter name
                if (String.Compare(exCode, "InvalidParameterValue", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    string locator = XmlUtilities.GetAttributeString(singleExceptionNav, "locator");
                    if (locator != null)
                    {
                        message = exCode + " for parameter [" + locator + "]";
                    }
                }

                // Value isn't standard in the spec, but can be returned anyway
                if (!String.IsNullOrEmpty(singleExceptionNav.Value))
                {
                    message = message + ": Value = \"" + singleExceptionNav.Value + "\"";
                }
            }
            else
            {
                // Without an ows:Exception child, the message is the report's full text; an
                // unprefixed or WMS report ends up on this path.
                message = exceptionReportNode.CreateNavigator().Value;
            }

            throw new OwsServerException(message);
        }

        /// <summary>
        /// Updates the resolution of the namespace associated with the element.
        /// </summary>
        /// <param name="element">The <see cref="XmlElement"/> that the namespaces are parsed from.</param>
        protected void UpdateNamespaces(IXPathNavigable element)
        {
            XPathNavigator nav = element.CreateNavigator();
            // Namespaces in scope are visited, the built-in xml one included; adding them to
            // Namespaces lets a reply's prefix replace the default mapping for that prefix.
            if (nav.MoveToFirstNamespace())
            {
                do
                {
                    Namespaces.AddNamespace(nav.LocalName, nav.Value);
                }
                while (nav.MoveToNextNamespace());
            }
        }

        /// <summary>
        /// Finds a child XML node and returns its XPathNavigator.
        /// </summary>
        /// <param name="node">Node whose child to find.</param>
        /// <param name="child">Name of the child to find.</param>
        /// <returns>XPathNavigator to the selected node or null if the node was not found.</returns>
        protected XPathNavigator FindChild(IXPathNavigable node, string child)
        {
            return XmlUtilities.FindChild(node, child, Namespaces);
        }   
   
        /// <summary>
        /// Finds a child XML node and returns its XPathNavigator.
        /// </summary>
        /// <param name="node">Node whose child to find.</param>
        /// <param name="prefix">Namespace prefix of the child to find.</param>
        /// <param name="child">Name of the child to find.</param>
        /// <returns>XPathNavigator to the selected node or null if the node was not found.</returns>
        protected XPathNavigator FindChild(IXPathNavigable node, string prefix, string child)
        {
            // Builds a qualified name, e.g. prefix "env" and child "Body" give "env:Body",
            // resolved through Namespaces.
            return FindChild(node, string.Format("{0}:{1}", prefix, child));
        }

        #endregion
    }
}
