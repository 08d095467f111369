using System;
using System.Xml.XPath;
using System.Net;
using LANVARIO.Ogc.Ows.Properties;

namespace LANVARIO.Ogc.Ows.Client
{
	/// <summary>
	/// Class <c>GetCapabilitiesResponseBase</c> represents an xsd:sequence complexType GetCapabilitiesResponseType
	/// composed of one required element and five optional child elements (ows:Capabilities elements).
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
	///    <term>Version</term>
	///    <term>Sequence number or string identifying this operation response from a server instance.</term>
	///    <term>One standard character string, according to subclause 4.7.2</term>
	/// </item>
	/// </list>
	/// </remarks>
	/// <para>The parent for ows:Capabilities elements (<seealso cref="GetCapabilitiesRequestBase"/>).</para>
	/// <para>The child elements of a derived class DescribeCapabilitiesResponse are: the five paricular ows:Capabilities elements.</para>
	/// <seealso cref="ServiceIdentification"/>
	/// <seealso cref="ServiceProvider"/>
	/// <seealso cref="OperationsMetadata"/>
	/// <seealso cref="Themes"/>
	/// <seealso cref="Languages"/>
	/// <seealso cref="Contents"/>
	public class GetCapabilitiesResponseBase : AbstractResponse
	{
		#region Private variables

		private ServiceIdentification _serviceIdentification;
		private ServiceProvider _serviceProvider;
		private OperationsMetadata _operationsMetadata;
		/// <summary>
		/// Contents is never filled by ParseResults here; it keeps whatever a caller or derived
		/// class assigns.
		/// </summary>
		private string _contents;
		#endregion

		#region Constructors

		/// <summary>
		/// <para>Inicializes a new instance of the <see cref="GetCapabilitiesResponseBase"/> class.</para>
		/// </summary>
		protected GetCapabilitiesResponseBase()
		{
		}

		/// <summary>
		/// <para>Inicializes a new instance of the <see cref="GetCapabilitiesResponseBase"/> class.</para>
		/// </summary>
		/// <param name="webResponse"><para>The web response holding the capabilities document.</para></param>
		public GetCapabilitiesResponseBase(WebResponse webResponse)
			: base(webResponse)
		{
		}

		#endregion

		#region public Properties

		/// <summary>
		/// <para>ServiceIdentification is analogous of Capabilities / Service element of a 1.1.1 Capabilities XML.
		/// </para>
		/// </summary>
		public ServiceIdentification ServiceIdentification
		{
			get
			{
				return this._serviceIdentification;
			}
			set
			{
				this._serviceIdentification = value;
			}
		}

		/// <summary>
		/// <para>ServiceProvider is analogous of Capabilities / Service element of a 1.1.1 Capabilities XML.</para>
		/// </summary>
		public ServiceProvider ServiceProvider
		{
			get
			{
				return this._serviceProvider;
			}
			set
			{
				this._serviceProvider = value;
			}
		}

		/// <summary>
		/// <para>OperationsMetadata is analogous of Capabilities / Request element and Capabilities / Exception element of a 1.1.1 Capabilities XML.</para>
		/// </summary>
		public OperationsMetadata OperationsMetadata
		{
			get
			{
				return this._operationsMetadata;
			}
			set
			{
				this._operationsMetadata = value;
			}
		}

		public string Contents
		{
			get
			{
				return this._contents;
			}
			set
			{
				this._contents = value;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// <para>Method ParseResults completes the job of a ParseResults of an <c>AbstractResponse</c>, puting the objects retrieved from the XML into their respective members.</para>
		/// </summary>
		/// <param name="element">An XML namespace object containing the Version attribute.</param>
		protected override void ParseResults(IXPathNavigable element)
		{
			// Parse base class
			base.ParseResults(element);
			// Each section object is only created when its element is present, so absent sections
			// leave the property null rather than empty.
			IXPathNavigable node;
			// Find child element "ServiceIdentification"
			node = FindChild(element, "ows:ServiceIdentification");
			if (node != null)
			{
				// Create ServiceIdentification object
				this._serviceIdentification = new ServiceIdentification();
				// Parse child elements
				this.ParseServiceIdentification(node);
			}

			// Find child element "ServiceProvider"
			node = FindChild(element, "ows:ServiceProvider");
			if (node != null)
			{
				// Create ServiceProvider object
				this._serviceProvider = new ServiceProvider();
				// Parse child elements
				this.ParseServiceProvider(node);
			}

			// Find child element "OperationsMetadata"
			node = FindChild(element, "ows:OperationsMetadata");
			if (node != null)
			{
				// Create OperationsMetadata object
				this._operationsMetadata = new OperationsMetadata();
				// Parse child elements
				this.ParseOperationsMetadata(node);
			}
		}

		/// <summary>
		/// Parse ServiceIdentification
		/// </summary>
		/// <param name="node"></param>
		protected void ParseServiceIdentification(IXPathNavigable node)
		{
			if (node == null) return;

			XPathNavigator nav = node.CreateNavigator();

			this._serviceIdentification.AddTitle(XmlUtilities.GetChildString(nav, "Title", "http://www.opengis.net/ows"));
			this._serviceIdentification.AddAbstract(XmlUtilities.GetChildString(nav, "Abstract", "http://www.opengis.net/ows"));

			// Get all the keywords.
			Common ns = new Common();
			// Prefix "ows" resolves through the Common namespace table, so keywords in any other
			// namespace are skipped.
			foreach (XPathNavigator n in nav.Select("ows:Keywords/ows:Keyword", ns.Namespaces))
			{
				this._serviceIdentification.AddKeyword(n.Value);
			}

			this._serviceIdentification.ServiceType = XmlUtilities.GetChildString(nav, "ServiceType", "http://www.opengis.net/ows");
			// The whole set of ServiceTypeVersion elements is appended, so calling this parser
			// twice on one object repeats versions.
			this._serviceIdentification.AddServiceTypeVersionRange(XmlUtilities.GetChildStrings(nav, "ServiceTypeVersion", "http://www.opengis.net/ows", true, true));
			this._serviceIdentification.Fees = XmlUtilities.GetChildString(nav, "Fees", "http://www.opengis.net/ows");
			this._serviceIdentification.AccessConstraints = XmlUtilities.GetChildString(nav, "AccessConstraints", "http://www.opengis.net/ows");
		}

		/// <summary>
		/// Parse ServiceProvider
		/// </summary>
		/// <param name="node"></param>
		protected void ParseServiceProvider(IXPathNavigable node)
		{
			if (node == null) return;

			XPathNavigator nav = node.CreateNavigator();

			this._serviceProvider.Name = XmlUtilities.GetChildString(nav, "ProviderName", "http://www.opengis.net/ows");

			// Only the first ProviderSite counts, and from it the first attribute whose local name
			// is href (xlink:href) is read as the site.
			XPathNodeIterator it = nav.SelectChildren("ProviderSite", "http://www.opengis.net/ows");
			if (it.MoveNext())
			{
				XPathNavigator n = it.Current;
				if (n.MoveToFirstAttribute())
				{
					do
					{
						if (string.Compare(n.LocalName, "href", StringComparison.Ordinal) == 0)
						{
							this._serviceProvider.Site = n.Value;
							break;
						}
					} while (n.MoveToNextAttribute());
				}
			}

			it = nav.SelectChildren("ServiceContact", "http://www.opengis.net/ows");
			// Only the first ServiceContact is parsed; any further ones are ignored.
			if (it.MoveNext())
			{
				this.ParseServiceContact(it.Current);
			}
		}

		/// <summary>
		/// Parse OperationsMetadata
		/// </summary>
		/// <param name="node"></param>
		protected void ParseOperationsMetadata(IXPathNavigable node)
		{
			if (node == null) return;

			XPathNavigator nav = node.CreateNavigator();

			// Get all the operations metadata elements.
			Common ns = new Common();
			foreach (XPathNavigator n in nav.Select("ows:Operation", ns.Namespaces))
			{
				Operation operation = new Operation();
				operation.Name = XmlUtilities.GetAttributeString(n, "name");
				// A clone is used so that moving down into DCP/HTTP leaves n on the Operation
				// element for the later parameter and constraint parse.
				XPathNavigator dcps = n.Clone();
				// HTTP
				if (!dcps.MoveToFirstChild() || dcps.LocalName != "DCP") throw new OwsException("ows:DCP");
				if (!dcps.MoveToFirstChild() || dcps.LocalName != "HTTP") throw new OwsException("ows:HTTP");
				// example Get or Post
				foreach (XPathNavigator dcp in dcps.SelectChildren(XPathNodeType.Element))
				{
					XPathNavigator hrefn = dcp.Clone();
					HttpRequest request = null;
					// A Get or Post element with no attributes, or with no href attribute, is
					// skipped silently.
					if (hrefn.MoveToFirstAttribute())
					{
						string href = null;
						do
						{
							// Matched by local name only, so an href in any namespace is accepted,
							// and the first match wins.
							if (string.Compare(hrefn.LocalName, "href", StringComparison.Ordinal) == 0)
							{
								href = hrefn.Value;
								break;
							}
						} while (hrefn.MoveToNextAttribute());
						if (href != null)
						{
							switch (dcp.LocalName)
							{
								case "Get":
								request = operation.Http.AddGet(href);
								break;
								case "Post":
								request = operation.Http.AddPost(href);
								break;
								default:
								// Any HTTP child other than Get or Post aborts parsing of the
								// whole document.
								throw new OwsException();
							}
							// if we got one, parse the rest.
							ParseConstraintsAndParameters(dcp, request.ConstraintsInternal, request.ParametersInternal);
						}
					}
				}
				// OperationsMetadata Parameters and Constraints
				ParseConstraintsAndParameters(n, operation.ConstraintsInternal, operation.ParametersInternal);
				this._operationsMetadata.AddOperation(operation);
			}
			// ows:OperationsMetadata Parameters and Constraints
			ParseConstraintsAndParameters(node, this._operationsMetadata.ConstraintsInternal, this._operationsMetadata.ParametersInternal);
			ParseExtendedCapabilities(node, this._operationsMetadata);
		}

		/// <summary>
		/// Parse ContactInfo
		/// </summary>
		/// <param name="node"></param>
		/// <returns>Returns an instance of a ContactInfo object.</returns>
		protected static ContactInfo ParseContactInfo(IXPathNavigable node)
		{
			XPathNavigator nav = node.CreateNavigator();

			// An empty ContactInfo element gives null, not an empty object.
			if (nav.HasChildren)
			{
				// parse
				ContactInfo ci = new ContactInfo();

				foreach (XPathNavigator n in nav.SelectChildren(XPathNodeType.Element))
				{
					// Children from any other namespace are skipped; the URI is compared
					// case-insensitively.
					if (string.Compare(n.NamespaceURI, "http://www.opengis.net/ows", StringComparison.OrdinalIgnoreCase) == 0)
					{
						switch (n.LocalName)
						{
							case "Phone":
							if(n.HasChildren)
							{
								foreach(XPathNavigator np in n.SelectChildren(XPathNodeType.Element))
								{
									// several Voice or Facsimile may appear without wrapping
									string phoneValue;
									switch(np.LocalName)
									{
										case "Voice":
											phoneValue = np.Value;
											// XPathNavigator.Value is an empty string rather than
											// null for an empty element, so an empty Voice adds
											// "".
											if(np.Value != null)
											{
												// Values joined with commas are split into separate
												// entries. For example "1,2" gives two entries, "1"
												// and "2"; spaces after the commas are kept.
												if (phoneValue.IndexOf(',') >= 0)
												{
													string[] voices = phoneValue.Split(',');
													for(int i = 0; i < voices.Length; i++)
													{
														phoneValue = voices[i];
														ci.Telephone.AddVoice(phoneValue);
													}
												}
												else
												{
													ci.Telephone.AddVoice(phoneValue);
												}
											}
											break;
										case "Facsimile":
											phoneValue = np.Value;
											if(np.Value != null)
											{
												if (phoneValue.IndexOf(',') >= 0)
												{
													string[] facsimiles = phoneValue.Split(',');
													for(int i = 0; i < facsimiles.Length; i++)
													{
														phoneValue = facsimiles[i];
														ci.Telephone.AddFacsimile(phoneValue);
													}
												}
												else
												{
													ci.Telephone.AddFacsimile(phoneValue);
												}
											}
											break;
										default:
											// Any Phone child other than Voice or Facsimile
											// throws, ending the whole capabilities parse.
											throw new OwsException();
									}
								}
							}
							break;
							case "Address":
							if(n.HasChildren)
							{
								foreach(XPathNavigator na in n.SelectChildren(XPathNodeType.Element))
								{
									string addressValue;
									string[] addresses;
									switch(na.LocalName)
									{
										case "DeliveryPoint":
											addressValue = na.Value;
											if(addressValue != null)
											{
												if (addressValue.IndexOf(',') >= 0)
												{
													addresses = addressValue.Split(',');
													for(int i = 0; i < addresses.Length; i++)
													{
														addressValue = addresses[i];
														ci.Address.AddDeliveryPoint(addressValue);
													}
												}
												else
												{
													ci.Address.AddDeliveryPoint(addressValue);
												}
											}
											break;
										case "City":
											// City and AdministrativeArea are single values: a
											// later element overwrites an earlier one and commas
											// are not split.
											ci.Address.City = na.Value;
											break;
										case "AdministrativeArea":
											ci.Address.AdministrativeArea = na.Value;
											break;
										case "PostalCode":
											addressValue = na.Value;
											if(addressValue != null)
											{
												if (addressValue.IndexOf(',') >= 0)
												{
													addresses = addressValue.Split(',');
													for(int i = 0; i < addresses.Length; i++)
													{
														addressValue = addresses[i];
														ci.Address.AddPostalCode(addressValue);
													}
												}
												else
												{
													ci.Address.AddPostalCode(addressValue);
												}
											}
											break;
										case "Country":
											addressValue = na.Value;
											if(addressValue != null)
											{
												if (addressValue.IndexOf(',') >= 0)
												{
													addresses = addressValue.Split(',');
													for(int i = 0; i < addresses.Length; i++)
													{
														addressValue = addresses[i];
														ci.Address.AddCountry(addressValue);
													}
												}
												else
												{
													ci.Address.AddCountry(addressValue);
												}
											}
											break;
										case "ElectronicMailAddress":
											addressValue = na.Value;
											if(addressValue != null)
											{
												if (addressValue.IndexOf(',') >= 0)
												{
													addresses = addressValue.Split(',');
													for(int i = 0; i < addresses.Length; i++)
													{
														addressValue = addresses[i];
														ci.Address.AddElectronicMailAddress(addressValue);
													}
												}
												else
												{
													ci.Address.AddElectronicMailAddress(addressValue);
												}
											}
											break;
										default:
											// An unknown Address child throws, just like the Phone
											// case.
											throw new OwsException();
									}
								}
							}
							break;
							case "HoursOfService":
							ci.HoursOfService = n.Value;
							break;
							case "ContactInstructions":
							ci.ContactInstructions = n.Value;
							// Unknown ContactInfo children such as OnlineResource fall through the
							// switch without any error.
							break;
						}
					}

				}

				return ci;
			}

			return null;
		}
		/// <summary>
		/// Parse ServiceContact.
		/// </summary>
		/// <param name="node"></param>
		protected void ParseServiceContact(IXPathNavigable node)
		{
			// Contact is written into as it is, so ServiceProvider must supply a non-null Contact
			// and ResponsibleParty.
			ServiceContact sc = this._serviceProvider.Contact;

			XPathNavigator nav = node.CreateNavigator();

			if (nav.HasChildren)
			{
				foreach (XPathNavigator n in nav.SelectChildren(XPathNodeType.Element))
				{
					if (string.Compare(n.NamespaceURI, "http://www.opengis.net/ows", StringComparison.OrdinalIgnoreCase) == 0)
					{
						switch (n.LocalName)
						{
							case "IndividualName":
							sc.ResponsibleParty.IndividualName = n.Value;
							break;
							case "PositionName":
							sc.ResponsibleParty.PositionName = n.Value;
							break;
							case "Role":
							sc.ResponsibleParty.Role = n.Value;
							break;
							case "ContactInfo":
							// A later ContactInfo element replaces an earlier one, and an empty
							// one sets the contact info to null.
							sc.ContactInfo = ParseContactInfo(n);
							break;
						}
					}
				}
			}
		}
		#endregion

		#region Private Methods

		private static void ParseConstraintsAndParameters(IXPathNavigable parent, System.Collections.Generic.List<NamedWithValues> constraints, System.Collections.Generic.List<NamedWithValues> parameters)
		{
			XPathNavigator nav = parent.CreateNavigator();
			foreach (XPathNavigator child in nav.SelectChildren(XPathNodeType.Element))
			{
				// Matched by local name only, so Parameter or Constraint elements from any
				// namespace are taken.
				if (child.LocalName == "Parameter")
				{
					NamedWithValues p = new NamedWithValues();
					p.Name = XmlUtilities.GetAttributeString(child, "name");
					// Each assignment overwrites the one before it, so only this last lookup
					// decides Name.
					p.Name = child.GetAttribute("name", string.Empty);
					p.Name = child.GetAttribute("name", child.GetNamespace("name"));
					foreach (XPathNavigator gchild in child.SelectChildren(XPathNodeType.Element))
					{
						// Each element child adds its full text value, so a nested value list
						// contributes one entry per child in document order.
						p.AddValue(gchild.Value);
					}
					parameters.Add(p);
				}
				else if (child.LocalName == "Constraint")
				{
					NamedWithValues p = new NamedWithValues();
					p.Name = XmlUtilities.GetAttributeString(child, "name");
					foreach (XPathNavigator gchild in child.SelectChildren(XPathNodeType.Element))
					{
						p.AddValue(gchild.Value);
					}
					constraints.Add(p);
				}
			}
		}
		private void ParseExtendedCapabilities(IXPathNavigable parent, OperationsMetadata operationsMetadata)
		{
			IXPathNavigable node = FindChild(parent, "ows:ExtendedCapabilities");
			if (node != null)
			{
				XPathNavigator nav = node.CreateNavigator();
				// A self-closing ExtendedCapabilities leaves the metadata's extended capabilities
				// unset.
				if (!nav.IsEmptyElement)
				{
					LanvarioExtendedCapabilities ec = new LanvarioExtendedCapabilities();
					foreach (XPathNavigator n in nav.SelectChildren(XPathNodeType.Element))
					{
						if (n.LocalName == "Value")
						{
							string name = XmlUtilities.GetAttributeString(n, "name");
							// The value is read from a nested Value child of the named Value
							// element, not from its own text.
							string value = XmlUtilities.GetChildString(n, "Value", "http://www.opengis.net/ows");
							if (name == "RepositoryURL") ec.RepositoryUrl = value;
							else if (name == "MapInfoManagerURL") ec.MapInfoManagerUrl = value;
							else if (name == "MapInfoManagerEditURL") ec.EditUrl = value;
						}
					}
					// Assigned only when at least one of the three addresses is known, so the
					// property is either null or holds at least one non-empty address.
					if (ec.CheckValid()) operationsMetadata.LanvarioExtendedCapabilities = ec;
				}
			}
		}
		#endregion
	}
}
