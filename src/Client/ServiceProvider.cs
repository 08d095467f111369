using System;
using LANVARIO.Ogc.Ows.Client;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// Description of the host service provider.
    /// </summary>
    public class ServiceProvider
    {
        private string _name;
        private string _site;
        /// <summary>
        /// The name of the host service provider of this metadata packet.
        /// </summary>
        public String Name
        {
            get { return _name; }
            // Internal setter: only this assembly assigns the provider name; it is null until set.
            internal set { _name = value; }
        }

        /// <summary>
        /// The site of the host service provider of this metadata packet.
        /// </summary>
        public String Site
        {
            get { return _site; }
            internal set { _site = value; }
        }

        /// <summary>
        /// The contact information for the host service provider of this metadata packet..
        /// </summary>
        /// <remarks>
        /// Wrapper for the member object allows the host provider data to be populated after it has been initialized
        /// </remarks>
        public ServiceContact Contact
        {
            get { return _contact; }
        }
        /// <summary>
        /// Created up front and exposed without a setter, so callers fill it in place but cannot
        /// swap it for another instance or for null.
        /// </summary>
        private ServiceContact _contact = new ServiceContact();

    }

}
