using System;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// Summary description for IRequest.
    /// </summary>
    public interface IRequest
    {
        /// <summary>
        /// Property return url in the request
        /// support RestFul request
        /// </summary>
        String Url
        {
            // Null or empty is not ruled out here; each implementation decides.
            get;
        }

        /// <summary>
        /// The OGC defined Service value for a request
        /// </summary>
        string Service
        {
            get;
        }

        /// <summary>
        /// The OGC defined Request value
        /// </summary>
        string Request
        {
            get;
        }

        /// <summary>
        /// The OGC defined Version value
        /// </summary>
        string Version
        {
            get;
        }

        /// <summary>
        /// The protocol method - Get, Post, or Soap-Post
        /// </summary>
        ProtocolMethod RequestMethod
        {
            // Values are single bits (1, 2, 4), so they could be combined as flags, though the
            // enum is not marked with FlagsAttribute.
            get;
        }

    }



    /// <summary>
    /// Summary description for IResponse.
    /// </summary>
    public interface IResponse
    {
        /// <summary>
        /// the WebResponse from the web server responding to the request
        /// </summary>
        System.Net.WebResponse WebResponse
        {
            // The response comes from System.Net, so the holder must dispose it to release the
            // connection.
            get;
        }

    }
}
