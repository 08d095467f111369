using System.Xml.XPath;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using LANVARIO.Ogc.Ows.Properties;

namespace LANVARIO.Ogc.Ows.Client
{
	/// <summary>
	/// <para>The purpose of the Service Identification package is to provide metadata about the specific information servers that are
	/// available for access. The Service Identification class aggregates service information and current sequence information. The
	/// Service Identification class contains the title, abstract, and keywords of the server, including the values of the service and its
	/// current version. The Service Identification class also indicates whether the specification used to build this server instance
	/// supports requests for information specified by encoding URLs, by parameterizing URLs according to KVP rules, by encoding
	/// XML as described by ISO 8601 Appendix B.4.2, a combination of request encodings, or none. The distinction between server
	/// versions is important since a server version may describe a collection of operation requests which is different from those defined
	/// in this document.</para>
	/// </summary>
	/// <remarks>
	/// <para>This will be an aggregation of the updateSequence, serviceType, and serviceTypeVersion metadata entities from version 1.0.0 of
	/// this specification, as it applies to one server. The original structure requires that all services that are members of an
	/// aggregated service must have the same version. The proposed OpenGIS service metadata structure allows for using different
	/// versions of individual services if required.<BR/>
	/// The ServiceIdentification contains the following listed parameters:
	/// </para>
	/// <list type="table">
	/// <listheader>
	/// <term>Name</term>
	/// <description>Description</description>
	/// </listheader>
	/// <item>
	/// <term>updateSequence</term>
	/// <description>The optional updateSequence is a client indicator of a new version of the GetCapabilities XML. It is permitted to
	/// change after any capabilities change, whether human-initiated, or automatically, since it is just a change value.<BR/>
	/// Service: An unordered sequence of alphanumeric characters indicating the service metadata document version, which has changed each time the service metadata document has changed. Service metadata version numbering shall be increased whenever any change is made in service metadata document, even if version negotiation did not result in changing the server to send the lower version number.<BR/>
	/// Client: An unordered sequence of alphanumeric characters indicating the service metadata document version number, which the client received from the server. If updateSequence in the Capabilities document is greater than that sent in the request, the new Capabilities document shall be provided in the response. Code shall be case sensitive. This entity is mandatory if the response is contained in SOAP envelope or a RDF wrapper. </description>
	/// </item>
	/// <item>
	/// <term>Title</term>
	/// <description>Potentially more descriptive title for this OWS than the ows:ServiceType. This element should contain a short title
	/// for OWS Capabilities document menus, operations result displays, and information listings. This element differs from
	/// "ServiceType" in that this element contains a human readable character string and can thus contain character encodings
	/// (blanks, special characters, etc.) which are not permitted for codeSpaces.</description>
	/// </item>
	/// <item>
	/// <term>Abstract</term>
	/// <description>Narrative description about this OWS. This element should contain a description for OWS documents that are to be
	/// human readable, such as Capabilities documents, map layer descriptions and metadata collections.</description>
	/// </item>
	/// <item>
	/// <term>Keywords</term>
	/// <description>Unordered list of zero or more keywords or keyword phrases describing the OWS. This entity from version 1.0.0 is
	/// replaced with "keywords" and a keywords.type attribute, in ServiceIdentification.</description>
	/// </item>
	/// <item>
	/// <term>ServiceType</term>
	/// <description>Specific name of this type of OWS. This element shouid contain the URN for the specific service as defined in
	/// Annex I 1.4 and used in DCP. This element differs from the optional "Title" element in this package in several ways. The
	/// ServiceType element is a CodeType, which contains a "codeSpace" attribute for use by OWS implementers, which can
	/// describe name as defined by profiles or application schemas.</description>
	/// </item>
	/// <item>
	/// <term>ServiceTypeVersion</term>
	/// <description>Versions of the specified service type implemented in this server instance. Optional if list of versions has already
	/// been established within another context, such as an XML schema or registry. This element is usually available without
	/// requesting a capabilities document via DescribeService or other means. Some specifications may also require or allow
	/// OWS Capabilities documents to version-negotiate or specify a format version.</description>
	/// </item>
	/// <item>
	/// <term>Profile</term>
	/// <description>Unordered list of zero or more profiles to which this service instance conforms. Each Profile specification
	/// (according to clause B.6.1.3 of ISO 19128:2005(E)) can describe a different subset of the actual server functionality. This
	/// entity from version 1.0.0, and the Classification package, are combined and replaced with ows:ProfileType. This new
	/// entity allows each profile element to have different schemas, rather than a single combined CI_Citation entity.</description>
	/// </item>
	/// <item>
	/// <term>Fees</term>
	/// <description>Fees, and terms of fees, for using this OWS instance, as defined in ISO 19128:2005(E) subclauses B.6.15.2 and
	/// B.6.15.3. This entity from version 1.0.0 is modified to specify an empty string if there are no fees for using this service.</description>
	/// </item>
	/// <item>
	/// <term>AccessConstraints</term>
	/// <description>Access constraints to be imposed on this OWS. This entity from version 1.0.0 is modified to specify an empty
	/// string if there are no access constraints for this service.</description>
	/// </item>
	/// </list>
	/// </remarks>
	public sealed class ServiceIdentification : Entity
	{
		/// <summary>
		/// Filled from the ows:ServiceType child; null when the capabilities document has no such
		/// element.
		/// </summary>
		private string _serviceType;
		/// <summary>
		/// Versions keep the order they were added in, and duplicates are not removed.
		/// </summary>
		private List<string> _serviceTypeVersion = new List<string>();
		private string _fees;
		/// <summary>
		/// Fees and AccessConstraints hold the raw element text, so the "None" described in their
		/// docs is passed through unchanged and never produced here.
		/// </summary>
		private string _accessConstraints;

		#region Constructors

		/// <summary>
		/// Internal so that only the capabilities parser creates instances, and it fills them right
		/// after construction.
		/// </summary>
		internal ServiceIdentification()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The ServiceType element of a ServiceIdentification package is a human-readable national language string.
		/// </summary>
		/// <returns>Specific name of this type of OWS.</returns>
		public string ServiceType
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this._serviceType;
			}
			set
			{
				this._serviceType = value;
			}
		}
		/// <summary>
		/// Unordered list of different versions of the common portion of this OWS I instance, and
		/// of the specific service type. Each string shall contain one version number of this service
		/// type. All versions supported by this server shall be included. Global OGC Web Services
		/// specification version - cd05-028r3<br/>
		/// </summary>
		/// <returns>One string is required per version supported by this server.</returns>
		/// <remarks>When disagreement occurs on possible versions, conventions of HTTP content negotiation should be used.</remarks>
		public ReadOnlyCollection<string> ServiceTypeVersion
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// A new read-only wrapper is made on each get, but it is a view over the live
				// list, so versions added later also show through wrappers taken earlier.
				return new ReadOnlyCollection<string>(this._serviceTypeVersion);
			}
		}

		/// <summary>
		/// There are no fees associated with the service. If this value is anything else than "None" it contains the fees that must be paid and the terms for it.
		/// </summary>
		/// <returns>Contains a string "None" representing no fees, or fees and terms of fees, for using this OWS instance.</returns>
		public string Fees
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this._fees;
			}
			set
			{
				this._fees = value;
			}
		}
		/// <summary>
		/// There are no restrictions for accesing this service. If it contains anything else, it specifies all restrictions for accessing this server instance.
		/// </summary>
		/// <returns>Contains a string "None" representing no access constraints, or access constraints to be imposed on this OWS.</returns>
		public string AccessConstraints
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return this._accessConstraints;
			}
			set
			{
				this._accessConstraints = value;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Adds the specified service type version to the service type version list.
		/// </summary>
		/// <param name="serviceTypeVersion">Versions of the specific service type implemented in this server instance. Optional if list of versions has already been established within another context, such as an XML schema or registry.<BR/>Service: One or more element.<BR/>Client: Zero or one element.</param>
		public void AddServiceTypeVersion(string serviceTypeVersion)
		{
			// A null argument is stored as a null entry; nothing is checked.
			this._serviceTypeVersion.Add(serviceTypeVersion);
		}
		/// <summary>
		/// Adds multiple service type versions to the service type version list.
		/// </summary>
		/// <param name="serviceTypeVersions">Versions of the specific service type implemented in this server instance. Optional if list of versions has already been established within another context, such as an XML schema or registry.<BR/>Service: One or more element.<BR/>Client: Zero or one element.</param>
		public void AddServiceTypeVersion(string[] serviceTypeVersions)
		{
			// A null array throws ArgumentNullException from List.AddRange.
			this._serviceTypeVersion.AddRange(serviceTypeVersions);
		}

		/// <summary>
		/// Adds multiple service type version ranges to the service type version list.
		/// </summary>
		/// <param name="serviceTypeVersionRange">Versions of the specific service type implemented in this server instance. Optional if list of versions has already been established within another context, such as an XML schema or registry.<BR/>Service: One or more element.<BR/>Client: Zero or one element.</param>
		internal void AddServiceTypeVersionRange(string[] serviceTypeVersionRange)
		{
			// Same effect as the public array overload; the parser calls this one with the result
			// of GetChildStrings.
			this._serviceTypeVersion.AddRange(serviceTypeVersionRange);
		}
		#endregion

	}
}
