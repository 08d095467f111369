using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace LANVARIO.Ogc.Ows
{
	/// <summary>
	/// Exceptions that are specific to OWS operations.
	/// </summary>
    [Serializable]
    public class OwsException : Exception
	{
        /// <summary>
        /// Default constructor
        /// </summary>
        public OwsException() : base() { }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="message">The exception message</param>
        public OwsException(string message) : base(message) { }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="message">The exception message</param>
        /// <param name="innerException">The inner exception</param>
        public OwsException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="info">The serialization information</param>
        /// <param name="context">The streaming context</param>
        protected OwsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
