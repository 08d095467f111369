namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// Common Request Parameters
    /// </summary>
    public abstract class AbstractRequest : IRequest
    {
        private string _serviceUrl;
        private string _serviceName;
        private string _request;
        private string _version;
        private ProtocolMethod _requestMethod;

        /// <summary>
        /// Constructor of abstract class
        /// </summary>
        /// <param name="requestMethod">The method to use to perform the OWS request.</param>
        /// <param name="serviceUrl">URL of WMS service.</param>
        /// <param name="serviceName">Name of WMS service.</param>
        /// <param name="request">Specify AbstractRequest.</param>
        protected AbstractRequest(ProtocolMethod requestMethod, string serviceUrl, string serviceName, string request)
            : this(requestMethod, serviceUrl, serviceName, request, null)
        {
        }

        /// <summary>
        /// Constructors with version of service.
        /// </summary>
        /// <param name="requestMethod">The method to use to perform the OWS request.</param>
        /// <param name="serviceUrl">URL of WMS service.</param>
        /// <param name="serviceName">Name of WMS service.</param>
        /// <param name="request">Specify AbstractRequest.</param>
        /// <param name="version">Version of wanted service.</param>
        protected AbstractRequest(ProtocolMethod requestMethod, string serviceUrl, string serviceName, string request, string version)
        {
            // Values are stored as given, with no checks; a null URL or service shows up only
            // later, when the request is built.
            _serviceUrl  = serviceUrl;
            _serviceName = serviceName;
            _version     = version;
            _request     = request;
            _requestMethod = requestMethod;
        }

        /// <summary>
        /// Returns teh Url for this WMS server
        /// </summary>
        public string Url
        {
            get { return _serviceUrl; }
        }

        /// <summary>
        /// The name of the WMS server
        /// </summary>
        public string Service
        {
            get { return _serviceName; }
        }

        /// <summary>
        /// The request string (GetCapabilities, GetMap, GetFeatureInfo,...)
        /// </summary>
        public string Request
        {
            get { return _request; }
        }

        /// <summary>
        /// WMS service version.
        /// </summary>
        public string Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Gets the HTTP METHOD corresponding to this request.
        /// </summary>
        public ProtocolMethod RequestMethod
        {
            get 
            {
                return _requestMethod;
            }
        }
    }
}
