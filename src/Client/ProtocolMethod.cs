namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// OGC Method styles: Get, Post, and SOAP-Post
    /// </summary>
    public enum ProtocolMethod
    {
        /// <summary>
        /// protocol GET, query string via HTTP
        /// </summary>
        Get = 1,
        /// <summary>
        /// protocol POST, httt stream comprised of XML
        /// </summary>
        Post = 2,
        /// <summary>
        /// SOAP 1.1 Post request with SOAPAction header and SOAP envelope with header and body
        /// </summary>
        PostSoap = 4
    };
}
