using System;
using System.Runtime.Serialization;
using LANVARIO.Ogc.Ows;

namespace LANVARIO.Ogc.Ows.Client
{
	/// <summary>
	/// Exception thrown when a server reports an error
	/// </summary>
    public class OwsServerException : OwsException
	{
        /// <summary>
        /// Default constructor
        /// </summary>
        public OwsServerException() : base() { }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="message">The exception message</param>
        public OwsServerException(string message) : base(message) { }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <param name="innerException">The inner exception</param>
        public OwsServerException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="info">The serialization information</param>
        /// <param name="context">The streaming context</param>
        protected OwsServerException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// An error message from the server prefixed by a resource that identifies this message as being
        /// an error from the server.
        /// </summary>
        public override string Message
        {
            // The server text is passed into a formatted resource string, so Message always
            // carries that prefix; base.Message still holds the raw text.
            get 
            {
                return string.Format(Properties.Resources.AR_SERVEREXCEPTION, base.Message);
            }
        }
	}
}
