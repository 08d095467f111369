using System;
using System.Net;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Xml.XPath;
using System.Xml.Xsl;
using LANVARIO.Ogc.Ows.Properties;

namespace LANVARIO.Ogc.Ows.Client
{
	/// <summary>
	/// Class <c>GetCapabilitiesOperationBase</c> represents an operation used to obtain the Capabilities of an inherited service.
	/// complexType GetCapabilitiesResponseType composed of one required element and five optional child elements (ows:Capabilities elements).
	/// </summary>
	/// <remarks>
	/// <p>The following table describes the parameters that are defined for an XML-encoded GetCapabilities response.
	///    They shall be included in all servers supporting the XMLPOST encoding. Other encodings may also make use of
	///    this structure.</p>
	/// <list type="">
	/// <listheader>
	///    <term>name</term>
	///    <term>definition</term>
	///    <term>data type and value</term>
	/// </listheader>
	/// <item>
	///    <term>AcceptVersions</term>
	///    <term>Sequence number or string identifying this operation response from a server instance.</term>
	///    <term>A list of standard character string, according to subclause 4.7.2</term>
	/// </item>
	/// </list>
	/// </remarks>
	/// <para>The parent for ows:Capabilities elements (<seealso cref="GetCapabilitiesRequestBase"/>).</para>
	/// <para>The table below contains each particular name and ows:Capabilities element type.</para>
	/// <para>The child elements of a derived class DescribeCapabilitiesResponse are: the five paricular ows:Capabilities elements.</para>
	/// <seealso cref="ServiceIdentification"/>
	/// <seealso cref="ServiceProvider"/>
	/// <seealso cref="OperationsMetadata"/>
	/// <seealso cref="Themes"/>
	/// <seealso cref="Languages"/>
	/// <seealso cref="Contents"/>
	public class GetCapabilitiesOperationBase : AbstractOperation
	{
		#region Protected Constants

		// Specific Get operation method parameter names for the specific request type.
		protected const string GET_UPDATESEQUENCE_KEY = "UPDATESEQUENCE";
		protected const string GET_ACCEPTVERSIONS_KEY = "ACCEPTVERSIONS";
		protected const string GET_SECTIONS_KEY = "SECTIONS";
		protected const string GET_ACCEPTFORMATS_KEY = "ACCEPTFORMATS";

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Create an instance of a WebRequest, passes to FillPostRequest the request argument.
		/// </summary>
		/// <param name="request">An object used to access WebRequest.</param>
		/// <returns>Returns a WebRequest ready to be filled with (previously defined) parameters for the instance.</returns>
		public override WebRequest CreateRequest(IRequest request)
		{
			// Check the argument before namespaces are set, so a wrong call leaves the operation's
			// state as it was.
			if(request == null) throw new ArgumentNullException("request");
			if((request as GetCapabilitiesRequestBase) == null) throw new ArgumentException(Resources.GCO_ARGUMENTWRONGTYPE, "request");

			Common ns = new Common();
			// Must be set before HandleRequest, which may write the namespace table into the
			// request.
			this.Namespaces = ns.Namespaces;

			return HandleRequest(request);
		}

		/// <summary>
		/// Fills the parameter NameValueCollection for a webrequest.
		/// </summary>
		/// <param name="request">An object used to access the requests parameter.</param>
		/// <param name="writeStartElement">A bool value to indicate this method to write or not a start element.</param>
		protected override void FillPostRequest(IRequest request, bool writeStartElement)
		{
			if(request == null) throw new ArgumentNullException("request");
			GetCapabilitiesRequestBase localRequest = request as GetCapabilitiesRequestBase;
			if(localRequest == null) throw new ArgumentException(Resources.GCO_ARGUMENTWRONGTYPE, "request");
			if(Writer == null) throw new InvalidOperationException(Resources.GCO_XMLTEXTWRITERNULL);

			// Shared by the optional attribute branch only.
			string s;
			// With writeStartElement false the caller owns the enclosing element and the option
			// elements are written inside it.
			if(writeStartElement)
			{
				Writer.WriteStartElement("ows", localRequest.Request, "http://www.opengis.net/ows");

				Writer.WriteStartAttribute("service");
				Writer.WriteString(localRequest.Service);
				Writer.WriteEndAttribute();

				s = localRequest.UpdateSequence;
				// Empty or null updateSequence is left out entirely, not written as an empty
				// attribute.
				if(s != null && s.Length > 0)
				{
					Writer.WriteStartAttribute("updateSequence");
					Writer.WriteString(s);
					Writer.WriteEndAttribute();
				}
			}
			{
				Collection<string> collection = localRequest.AcceptVersionList;
				if(collection != null && collection.Count > 0)
				{
					Writer.WriteStartElement("ows", "AcceptVersions", "http://www.opengis.net/ows");
					foreach(string r in collection)
					{
						// A null namespace lets the writer resolve the ows prefix bound by the
						// enclosing start element.
						Writer.WriteElementString("ows", "Version", null, r);
					}
					Writer.WriteEndElement();
				}
			}
			{
				Collection<string> collection = localRequest.SectionList;
				if(collection != null && collection.Count > 0)
				{
					Writer.WriteStartElement("ows", "Sections", "http://www.opengis.net/ows");
					foreach(string r in collection)
					{
						Writer.WriteElementString("ows", "Section", null, r);
					}
					Writer.WriteEndElement();
				}
			}
			{
				Collection<string> collection = localRequest.AcceptFormatList;
				if(collection != null && collection.Count > 0)
				{
					Writer.WriteStartElement("ows", "AcceptFormats", "http://www.opengis.net/ows");
					foreach(string r in collection)
					{
						Writer.WriteElementString("ows", "OutputFormat", null, r);
					}
					Writer.WriteEndElement();
				}
			}

			// Closes exactly the element opened above, so both checks must use the same flag.
			if(writeStartElement)
			{
				Writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Retrieves the XML corresponding to a given response.
		/// </summary>
		/// <param name="request">The request currently made (using the HTTP protocol).</param>
		/// <returns>It returns the response for the given request.</returns>
		public override IResponse CreateResponse(WebRequest request)
		{
			if(request == null) throw new ArgumentNullException("request");
            // GetResponse throws WebException on HTTP errors, so an error status never reaches the
            // parser.
            WebResponse webResponse = request.GetResponse();
			GetCapabilitiesResponseBase response = new GetCapabilitiesResponseBase(webResponse);
			response.UpdateFromWebResponse();
			return response;
		}

		/// <summary>
		/// Retrieves a StringDictionary of request parameters for each request type
		/// </summary>
		/// <param name="request">The non-HTTP protocol request (derived classes).</param>
		/// <returns>Each derived class has a particular StringDictionary of parameters according to its Parameter definitions</returns>
		protected override NameValueCollection RequestKeyValuePairs(IRequest request)
		{
			// A direct cast throws InvalidCastException, not ArgumentException, for a request of
			// the wrong type.
			GetCapabilitiesRequestBase localRequest = (GetCapabilitiesRequestBase)request;
			NameValueCollection parameters = base.RequestKeyValuePairs(localRequest);
			{
				Collection<string> collection = localRequest.AcceptVersionList;
				// The joined AcceptVersions property is sent, guarded on the list so an empty list
				// sends no key.
				if (collection != null && collection.Count > 0) parameters.Add(GET_ACCEPTVERSIONS_KEY, localRequest.AcceptVersions);
			}
			{
				Collection<string> collection = localRequest.SectionList;
				if (collection != null && collection.Count > 0) parameters.Add(GET_SECTIONS_KEY, localRequest.Sections);
			}
			{
				string s = localRequest.UpdateSequence;
				if (s != null && s.Length > 0) parameters.Add(GET_UPDATESEQUENCE_KEY, s);
			}
			{
				Collection<string> collection = localRequest.AcceptFormatList;
				if (collection != null && collection.Count > 0) parameters.Add(GET_ACCEPTFORMATS_KEY, localRequest.AcceptFormats);
			}
			return parameters;
		}
		#endregion
	}
}
