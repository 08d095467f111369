using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Xml;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// The Abstract class for getCapabilities operations.
    /// </summary>
    public abstract class AbstractOperation : IDisposable
    {
        //##################################################
        //# CONST.
        //##################################################
        #region Constantes

        /// <summary>
        /// Key 'Service': First letter uppercase removed since using ToLower method does not pass.
        /// </summary>
        protected const string GET_SERVICE_KEY   = "SERVICE";

        /// <summary>
        /// Key 'Request': First letter uppercase removed since using ToLower method does not pass.
        /// </summary>
        protected const string GET_REQUEST_KEY   = "REQUEST";

        /// <summary>
        /// Key 'Version': First letter uppercase removed since using ToLower method does not pass.
        /// </summary>
        protected const string GET_VERSION_KEY   = "VERSION";

        #endregion

        //##################################################
        //# MEMBERS
        //##################################################
        #region Variables Membres

        /// <summary>The authentication timeout is used when the 
        /// request is issued and we need to interact with 
        /// the authentication manager of TeltaTro.Pro
        /// to create the proper authentication 
        /// session.
        /// </summary>
        private Int32  _authenticationRequestTimeoutMSec = 1000;
        
        /// <summary>
        /// This request timeout only applies once the
        /// authentication session is established.
        /// </summary>
        private Int32? _requestTimeoutMSec;


        /// <summary>
        /// Internally used when writing POST requests.
        /// </summary>
        private XmlTextWriter _writer;

        /// <summary>
        /// Used to manage XML namespaces when reading/writing 
        /// XML.
        /// </summary>
        private XmlNamespaceManager _namespaces;

        #endregion

        //##################################################
        //# FUNC.
        //##################################################
        #region Variables Membres

        /// <summary>
        /// Builds up a WebRequest from a Request.
        /// </summary>
        /// <param name="request">The Request that triggers the creation 
        /// of a WebRequest.</param>
        /// <returns>A WebRequest that can be used to send the Request to a remote server.</returns>
        public abstract WebRequest CreateRequest(IRequest request);

        /// <summary>
        /// Creates a Response from a WebRequest.
        /// </summary>
        /// <param name="request">The WebRequest to convert to Response.</param>
        /// <returns>A Response that has been reconstruct from the WebRequest.</returns>
        public abstract IResponse CreateResponse(WebRequest request);

        /// <summary>
        /// Fills the body of the post request.
        /// </summary>
        /// <param name="request">To convert as a XML message.</param>
        /// <param name="writeStartElement">A flag that notifies whether we should generate 
        /// the a start and end element of the request type also, or only what the request
        /// contains.</param>
        protected abstract void FillPostRequest(IRequest request, bool writeStartElement);

        #endregion

        //##################################################
        //# PROPERTY.
        //##################################################
        #region Proprietes


        /// <summary>
        /// Gets or sets timeout for the authentication web request 
        /// in milliseconds. 
        /// </summary>
        /// <value>An Int32 that represents the authentication timeout in milliseconds.</value>
        public Int32 AuthenticationTimeout
        {
            get { return _authenticationRequestTimeoutMSec; }
            set { _authenticationRequestTimeoutMSec = value; }
        }
        
        /// <summary>
        /// Gets or sets timeout for the web request in milliseconds.
        /// This timeout is set only once the authentication
        /// session is established.
        /// </summary>
        /// <value>An Int32? that represents the request timeout in milliseconds (or null if not set).</value>
        public Int32? RequestTimeout
        {
            get { return _requestTimeoutMSec; }
            set { _requestTimeoutMSec = value; }
        }


        /// <summary>
        /// Gets or sets flag for debug mode.
        /// </summary>
        public bool DebugMode { get; set; }


        /// <summary>
        /// Object that encapsulates a stream writer and will write
        /// out a XML message from a POST request.
        /// </summary>
        protected XmlTextWriter Writer
        {
            get { return _writer; }
            set { _writer = value; }
        }

        /// <summary>
        /// Gets or sets the namespace manager.
        /// </summary>
        public XmlNamespaceManager Namespaces
        {
            get { return _namespaces; }
            set { _namespaces = value; }
        }
        
        #endregion

        //##################################################
        //# KeyValuePairs
        //##################################################
        #region KeyValuePairs

        /// <summary>
        /// Creates basic key-value pairs list for both call types (Kvp and Post).
        /// </summary>
        /// <param name="request">Must be filled in with the desired request
        /// (GetCapabilities, DescribeCoverage,...)</param>
        /// <returns>Basic list of key-value pairs.</returns>
        protected virtual NameValueCollection RequestKeyValuePairs(IRequest request)
        {
            // Only the service and request keys are always present; the version key is added below
            // only when the request carries a non-empty version.
            NameValueCollection list = new NameValueCollection(2);

            // Service
            list.Add(GET_SERVICE_KEY, request.Service);

            // Request type
            list.Add(GET_REQUEST_KEY, request.Request);

            // Version
            string versionStr = request.Version;
            // An empty version is left out entirely rather than sent as "VERSION=" with no value.
            if( (versionStr != null) && (versionStr.Length > 0) )
            {
                list.Add(GET_VERSION_KEY, versionStr);
            }

            return list;
        }

        /// <summary>
        /// Performs the encoding of url and its Key-Value pairs that are 
        /// sent to the server with a GET request.
        /// </summary>
        /// <param name="url">the base url for the message.</param>
        /// <param name="nameValueCollection">List of all the parameters for the message
        /// as key value pairs.</param>
        /// <returns>the encoded GET message as a string.</returns>
        protected virtual string KVPEncode(string url, NameValueCollection nameValueCollection)
        {
            // A URL that already holds a '?' gets no second one, so the pairs are appended
            // straight after the existing query part.
            bool hasParameters = url.Contains("?");

            StringBuilder sb = new StringBuilder(!hasParameters ? "?" : "");
            // Only the first value of each key is sent; extra values added under the same key are
            // dropped.
            for(int i = 0; i < nameValueCollection.Count; i++) // index based since colleciton is multi valued
            {
                string key   = nameValueCollection.GetKey(i);
                string value = nameValueCollection.GetValues(i)[0];

                // Values are percent-encoded, so '&', '=' or spaces in a value reach the server
                // as sent; commas stay, since they separate the items of a list value.
                sb.AppendFormat
                    ( "{0}{1}={2}", ( i > 0 ? "&" : ""), key, Uri.EscapeDataString(value).Replace("%2C", ",") );
            }

            return sb.ToString();
        }

        #endregion

        //##################################################
        //# REQUEST_RESPONSE
        //##################################################
        #region Request/Response

        /// <summary>
        /// Transform a valid Request into a valid POST or GET request.
        /// </summary>
        /// <param name="request">The request to setup for execution.</param>
        /// <returns>A new HttpWebRequest.</returns>
        protected HttpWebRequest HandleRequest(IRequest request)
        {
            // Both request kinds are built from the request's URL, method and keys, so a null
            // request cannot proceed.
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            HttpWebRequest webRequest = null;

            // A method other than Get, Post or PostSoap leaves the web request null, and the
            // timeout step below would then fail on it.
            switch (request.RequestMethod)
            {
                case ProtocolMethod.Get:
                {
                    webRequest = HandleGetRequest(request);
                } break;

                case ProtocolMethod.Post:
                case ProtocolMethod.PostSoap:
                {
                    webRequest = HandlePostRequest(request);
                } break;
            }
            
            // With no request timeout set, the framework's default timeout on the web request
            // stays in place.
            if (RequestTimeout != null)
            {
                webRequest.Timeout = RequestTimeout.Value;
            }

            return webRequest;
        }

        /// <summary>
        /// Applies credentials and proxy from the credential manager to the web request; any
        /// failure here is swallowed and the request goes out unchanged.
        /// </summary>
        private void HandleAuthentication(IRequest request, HttpWebRequest webRequest)
        {
            try
            {
                // The manager takes whole seconds, so the millisecond value is truncated, e.g.
                // 1000 becomes 1 and 1999 also becomes 1; anything under 1000 becomes 0.
                Int32 timeoutSec = _authenticationRequestTimeoutMSec / 1000;
                Uri   uri        = new Uri(request.Url);

                TeltaTro.MiPro.micm.CredentialManager.DefaultCredentialManager.Authenticate(IntPtr.Zero, uri, timeoutSec, timeoutSec, false);

                // Always set "Authorization" header after getting credentials
                if (TeltaTro.MiPro.micm.CredentialManager.DefaultCredentialManager.Credentials.GetCredential(
                    new Uri(uri.Scheme + "://" + uri.Authority), "Basic") != null)
                {
                    webRequest.Credentials  = TeltaTro.MiPro.micm.CredentialManager.DefaultCredentialManager.Credentials;
                    webRequest.PreAuthenticate = true;
                }

                webRequest.Proxy = TeltaTro.MiPro.micm.CredentialManager.DefaultCredentialManager.Proxy;
                // Proxied requests turn off keep-alive; a bypassed host keeps the default
                // connection reuse.
                if (webRequest.Proxy != null && !webRequest.Proxy.IsBypassed(uri))
                {
                    webRequest.KeepAlive = false; // if KeepAlive - Proxy Authentication Required
                }
            }
            catch (Exception)
            {
            }
        }

        private HttpWebRequest HandleGetRequest(IRequest request)
        {
            // A '?' at index 0 is not treated as a query start, so the whole URL is kept as the
            // base in that case.
            int    questionMarkIndex = request.Url.IndexOf("?");
            // The base keeps the '?' itself, and KVPEncode then sees a '?' in the URL and does not
            // add another one.
            string url = (questionMarkIndex > 0) ? request.Url.Substring(0, questionMarkIndex + 1):
                                                   request.Url;

            // Any query part already in the request URL is dropped; only the generated pairs
            // follow the '?'.
            url += KVPEncode(request.Url, RequestKeyValuePairs(request) );

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            
            HandleAuthentication(request, webRequest);

            return webRequest;
        }

        private HttpWebRequest HandlePostRequest(IRequest request)
        {
            // Create a new request to the server.
            HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create(request.Url);
            
            // Set the http method to Post.
            webRequest.Method = "Post";

            // Set the content type header.
            webRequest.ContentType = (request.RequestMethod == ProtocolMethod.PostSoap) ? Common.CONTENT_TYPE_SOAP_XML : Common.CONTENT_TYPE_XML;

            // Turning off Expect: 100-continue makes the body go out with the headers instead of
            // waiting for a server reply first.
            webRequest.ServicePoint.Expect100Continue = false;

            // Authentication must be set before the request stream is opened, because headers
            // cannot change after that.
            HandleAuthentication(request, webRequest);

            // Get the request stream.
            System.IO.Stream stream = null;
            // The debug flag is saved and restored around the body writing, so the caller's
            // setting is the same after this returns.
            bool debugModeSave = DebugMode;
            DebugMode = false;

            if (DebugMode)
            {
                // Setup a file
                stream = new System.IO.FileStream( @"c:\temp\postrequest.xml", System.IO.FileMode.Create );
            }
            else
            {
                // Get the stream from the request
                stream = webRequest.GetRequestStream();
            }


            // A null encoding makes XmlTextWriter write UTF-8 by default.
            _writer = new XmlTextWriter( stream, null );
            _writer.Formatting = Formatting.Indented;
            // Passing true writes standalone="yes" in the XML declaration.
            _writer.WriteStartDocument(true);

            // For SOAP the request body is wrapped in env:Envelope/env:Body; SoapEncodeBegin and
            // SoapEncodeEnd must stay paired around FillPostRequest.
            if (request.RequestMethod == ProtocolMethod.PostSoap)
            {
                SoapEncodeBegin();
            }

            FillPostRequest(request, true);

            if (request.RequestMethod == ProtocolMethod.PostSoap)
            {
                SoapEncodeEnd();
            }

            // Closing the writer and the stream finishes the body; the request cannot be sent
            // until its stream is closed.
            _writer.WriteEndDocument(); 
            _writer.Flush();
            _writer.Close(); _writer = null;
            stream.Close();

            if (DebugMode)
            {
                // Read the file
                stream = new System.IO.FileStream( @"c:\temp\postrequest.xml", System.IO.FileMode.Open);
                System.IO.StreamReader fileReader = new System.IO.StreamReader(stream);
                string fileText = fileReader.ReadToEnd();
                if (fileText == null)
                {
                    fileText = "<null>";
                }
                if (fileText.Length == 0)
                {
                    fileText = "<empty>";
                }
                stream.Close();
                System.IO.StreamWriter requestWriter = new System.IO.StreamWriter( webRequest.GetRequestStream() );
                requestWriter.Write(fileText.ToCharArray());
                requestWriter.Close();
            }
            DebugMode = debugModeSave;

            return webRequest;
        }
        
        private void SoapEncodeBegin()
        {
            // Without a namespace manager no envelope is written, and SoapEncodeEnd then closes
            // none.
            if (_writer == null || _namespaces == null )
            {
                return;
            }

            // The "env" prefix resolves to whatever the Namespaces manager maps it to; Common maps
            // it to the SOAP 1.1 envelope namespace.
            _writer.WriteStartElement("Envelope", _namespaces.LookupNamespace("env"));
            _writer.WriteStartElement("Body", _namespaces.LookupNamespace("env"));
        }
    
        private void SoapEncodeEnd()
        {
            if (_writer == null || _namespaces == null )
            {
                return;
            }

            // Closes Body and then Envelope, matching the two start elements in SoapEncodeBegin.
            _writer.WriteEndElement();
            _writer.WriteEndElement();
        }

        #endregion
        
        //########################################
        // Dispose Methods
        //########################################
        #region Methodes IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with 
        /// freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release an external resources belonging to this instance.
        /// </summary>
        /// <param name="isDisposing">Flag to lock the dispose.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Only the writer is released here; a writer that was already closed and set to null
            // after a POST is skipped.
            if(isDisposing == true)
            {
                if (_writer != null)
                {
                    _writer.Close();
                }
            }
        }

        #endregion
    
    }
}
