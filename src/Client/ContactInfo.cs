using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// Description of the party responsible for a service.
    /// </summary>
    public class ResponsibleParty
    {
        #region private members
        private string _individualName;
        private string _positionName;
        private string _role;
        #endregion

        #region properties
        /// <summary>
        ///  Individual name of the contact.
        /// </summary>
        public string IndividualName
        {
            get { return _individualName; }
            set{_individualName = value;}
        }

        /// <summary>
        /// Position name of the contact.
        /// </summary>
        public string PositionName
        {
            get{return _positionName;}
            set{_positionName = value;}
        }

        /// <summary>
        /// Role of the contact.
        /// </summary>
        public string Role
        {
            get{return _role;}
            set{_role = value;}
        }
        #endregion
    }
    /// <summary>
    /// Represents the Telephone, Address and Electronic Mail Address of a contact.
    /// </summary>
    public class ContactInfo
    {
        #region private members
        /// <summary>
        /// Created up front so callers can reach Telephone lists without a null check, unless the
        /// public setter later assigns null.
        /// </summary>
        private Telephone _telephone = new Telephone();
        private Address _address = new Address();
        private string _hoursOfService;
        private string _contactInstructions;
        #endregion

        /// <summary>
        /// Represents the phone number(s) for the contact.
        /// </summary>
        public Telephone Telephone
        {
            get{return _telephone;}
            // The public setter can replace the instance with null, which later member access will
            // not guard against.
            set{_telephone = value;}
        }

        /// <summary>
        /// Represents the addresses for the contact.
        /// </summary>
        public Address Address
        {
            get{return _address;}
            set{_address = value;}
        }

        /// <summary>
        /// Represents the hours of service the contact.
        /// </summary>
        public string HoursOfService
        {
            get{return _hoursOfService;}
            set{_hoursOfService = value;}
        }

        /// <summary>
        /// Represents the contact instructions for the contact.  
        /// </summary>
        public string ContactInstructions
        {
            get{return _contactInstructions;}
            set{_contactInstructions = value;}
        }
    }
    /// <summary>
    /// helper class for the internal lists within the ContactInfo class
    /// </summary>
    public class Telephone
    {
        #region private members
        private List<string> _voice = new List<string>();
        private List<string> _facsimile = new List<string>();
        #endregion

        #region properties
        /// <summary>
        /// readonly access to the voice attributes.
        /// </summary>
        public ReadOnlyCollection<string> Voice
        {
            // A fresh read-only wrapper over the live list; it is never null, even when empty.
            get { return new ReadOnlyCollection<string>(_voice); }
        }

        /// <summary>
        /// Adds a string to the voice collection
        /// </summary>
        /// <param name="value">string to be added to the voice collection</param>
        internal void AddVoice(string value)
        {
            _voice.Add(value);
        }
        /// <summary>
        /// readonly access to the facsimile attributes.
        /// </summary>
        public ReadOnlyCollection<string> Facsimile
        {
            get { return new ReadOnlyCollection<string>(_facsimile); }
        }

        /// <summary>
        /// Adds a string to the facsimile collection
        /// </summary>
        /// <param name="value">string to be added to the facsimile collection</param>
        internal void AddFacsimile(string value)
        {
            _facsimile.Add(value);
        }
        #endregion
    }

    /// <summary>
    /// helper class for the internal lists within the ContactInfo class
    /// </summary>
    public class Address
    {
        #region private members
        /// <summary>
        /// List-valued parts start empty, never null, while City and AdministrativeArea start null.
        /// </summary>
        private List<string> _deliveryPoint = new List<string>();
        private string _city;
        private string _administrativeArea;
        private List<string> _postalCode = new List<string>();
        private List<string> _country = new List<string>();
        private List<string> _electronicMailAddress = new List<string>();
        #endregion
        
        #region properties
        /// <summary>
        /// readonly access to the address delivery points.
        /// </summary>
        public ReadOnlyCollection<string> DeliveryPoint
        {
            get { return new ReadOnlyCollection<string>(_deliveryPoint); }
        }        

        /// <summary>
        /// Adds a string to the address delivery points.
        /// </summary>
        /// <param name="value">string to be added to the delivery points</param>
        internal void AddDeliveryPoint(string value)
        {
            _deliveryPoint.Add(value);
        }

        /// <summary>
        /// the city of the address
        /// </summary>
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        /// <summary>
        /// The state or province (administrativeArea) of the address.
        /// </summary>
        public string AdministrativeArea
        {
            get { return _administrativeArea; }
            set { _administrativeArea = value; }
        }

        /// <summary>
        /// readonly access to the postal code attributes.
        /// </summary>
        public ReadOnlyCollection<string> PostalCode
        {
            get { return new ReadOnlyCollection<string>(_postalCode); }
        }        

        /// <summary>
        /// Adds a string to the postal code collection.
        /// </summary>
        /// <param name="value">string to be added to the postal code collection</param>
        internal void AddPostalCode(string value)
        {
            _postalCode.Add(value);
        }

        /// <summary>
        /// readonly access to the country attributes.
        /// </summary>
        public ReadOnlyCollection<string> Country
        {
            get { return new ReadOnlyCollection<string>(_country); }
        }        

        /// <summary>
        /// Adds a string to the country collection
        /// </summary>
        /// <param name="value">string to be added to the country collection</param>
        internal void AddCountry(string value)
        {
            _country.Add(value);
        }

        /// <summary>
        /// readonly access to the electronic mail address attributes.
        /// </summary>
        public ReadOnlyCollection<string> ElectronicMailAddress
        {
            get { return new ReadOnlyCollection<string>(_electronicMailAddress); }
        }        

        /// <summary>
        /// Adds a string to the electronic mail address collection
        /// </summary>
        /// <param name="value">string to be added to the electronic mail address collection</param>
        internal void AddElectronicMailAddress(string value)
        {
            _electronicMailAddress.Add(value);
        }

        #endregion
    }

    /// <summary>
    /// Description of the contact for the host service provider
    /// </summary>
    public class ServiceContact
    {
        #region private members
        /// <summary>
        /// Both parts are created here so CreateXmlForMetadata can read their members without first
        /// checking for null, as long as the setters are not given null.
        /// </summary>
        private ResponsibleParty _responsibleParty = new ResponsibleParty();
        private ContactInfo _contactInfo = new ContactInfo();
        #endregion

        #region public members
        /// <summary>
        /// Description of the responsible contact as a <see cref="ResponsibleParty"/> object.
        /// </summary>
        public ResponsibleParty ResponsibleParty
        {
            get { return _responsibleParty; }
            set { _responsibleParty = value; }
        }

        /// <summary>
        /// Reference to the <see cref="ContactInfo"/> object of the contact.
        /// </summary>
        public ContactInfo ContactInfo
        {
            get { return _contactInfo; }
            set { _contactInfo = value; }
        }
        #endregion
        /// <summary>
        /// Public method to translate this service contact into the sections of 
        /// XML needed in a standard Federal Geographic Data Committee Metadata Document
        /// </summary>
        /// <param name="writer">The XmlTextWriter open to enable CSW 2.0.0 profile output - recieved from CswServiceProvider.ExportAsMetadata</param>
        /// <param name="xmlNameSpaces">Namespace resolver helper to allow usage of namespace prefixes as defined in the Catalog Browser</param>
        public void CreateXmlForMetadata(XmlTextWriter writer, XmlNamespaceManager xmlNameSpaces)
        {
            // Only the writer is checked; a null xmlNameSpaces is never read, so it is accepted.
            if (writer == null)
            {
                throw new System.InvalidOperationException("XmlTextWriter null");
            }
            // Element names are written without a namespace, while children use the literal gco:
            // prefix, so the caller's writer context must declare that prefix.
            writer.WriteStartElement("CI_ResponsibleParty");
            // An empty string still writes the element; only null leaves it out.
            if(_responsibleParty.IndividualName != null)
            {
                writer.WriteStartElement("individualName");
                writer.WriteElementString("gco:CharacterString", _responsibleParty.IndividualName);
                writer.WriteEndElement();
            }
            if(_responsibleParty.PositionName != null)
            {
                writer.WriteStartElement("positionName");
                writer.WriteElementString("gco:CharacterString", _responsibleParty.PositionName);
                writer.WriteEndElement();
            }
            writer.WriteStartElement("contactInfo");
            writer.WriteStartElement("CI_Contact");
            writer.WriteStartElement("address");
            writer.WriteStartElement("CI_Address");
            // These read-only wrappers are never null, so the check always passes and an empty
            // list still writes an empty deliveryPoint element.
            if(this.ContactInfo.Address.DeliveryPoint != null)
            {
                writer.WriteStartElement("deliveryPoint");
                foreach(string deliveryPoint in this.ContactInfo.Address.DeliveryPoint)
                {
                    writer.WriteElementString("gco:CharacterString", deliveryPoint);
                }
                writer.WriteEndElement();
            }
            // City is a plain string, so unlike the lists above it can really be null, and the
            // element is then omitted.
            if(this.ContactInfo.Address.City != null)
            {
                writer.WriteStartElement("city");
                writer.WriteElementString("gco:CharacterString", this.ContactInfo.Address.City);
                writer.WriteEndElement();
            }            
            // Always true, as with DeliveryPoint; an empty list still yields an empty postalCode
            // element.
            if (this.ContactInfo.Address.PostalCode != null)
            {
                writer.WriteStartElement("postalCode");
                foreach(string postalCode in this.ContactInfo.Address.PostalCode)
                {
                    writer.WriteElementString("gco:CharacterString", postalCode);
                }
                writer.WriteEndElement();
            }
            if (this.ContactInfo.Address.Country != null)
            {
                writer.WriteStartElement("country");
                foreach (string country in this.ContactInfo.Address.Country)
                {
                    writer.WriteElementString("gco:CharacterString", country);
                }
                writer.WriteEndElement();
            }
            // Electronic mail addresses are written inside CI_Address, in this order after
            // country.
            if (this.ContactInfo.Address.ElectronicMailAddress != null)
            {
                writer.WriteStartElement("electronicMailAddress");
                foreach (string electronicMailAddress in this.ContactInfo.Address.ElectronicMailAddress)
                {
                    writer.WriteElementString("gco:CharacterString", electronicMailAddress);
                }
                writer.WriteEndElement();
            }
            // CLose out the 5 XML sections opened above
            writer.WriteEndElement();
            // Five end calls close CI_Address, address, CI_Contact, contactInfo and
            // CI_ResponsibleParty, in that order; adding or removing an opened element above means
            // changing this count to match.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

        }

        public void TestRPSetValue()
        {
            _responsibleParty.IndividualName = "Metadata Administrator";
        }

    }


}
