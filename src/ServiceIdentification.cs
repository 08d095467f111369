using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANVARIO.Ogc.Ows
{
    /// <summary>
    ///	Summary description for ServiceIdentification.
    /// </summary>	
    public class ServiceIdentification
    {
        /// <summary>
        ///  A List of all the ServiceTypeVersion supported
        /// </summary>
        private List<string> _serviceTypeVersion = new List<string>();

        /// <summary>
        ///  A List of all the titles
        /// </summary>
        private List<string> _title = new List<string>();

        /// <summary>
        ///  A List of all the abstracts
        /// </summary>
        private List<string> _abstract = new List<string>();

        /// <summary>
        ///  A List of all the keywords
        /// </summary>
        private List<string> _keywords = new List<string>();

        /// <summary>
        ///  A private member for the ServiceType title
        /// </summary>
        private string _serviceType;

        /// <summary>
        ///  A private member for the Fees title
        /// </summary>
        private string _fees;

        /// <summary>
        ///  A private member for the AccessConstraints title
        /// </summary>
        private string _accessConstraints;

        /// <summary>
        /// A wrapper for the private string for ServiceType.
        /// </summary>
        public string ServiceType
        {
            get { return _serviceType; }
            internal set { _serviceType = value; }
        }

        /// <summary>
        /// Wrapper for ReadOnlyCollection of the private strings in the ServiceTypeinformation
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> ServiceTypeVersion
        {
            // A new read-only view over the live list on every call; versions added later show up
            // in views already handed out.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<string>(_serviceTypeVersion); }
        }

        /// <summary>
        /// Wrapper to add an array of strings to the ServiceTypeVersion list.
        /// </summary>
        /// <param name="values">An array of strings to add to internal list.</param>
        internal void AddServiceTypeVersionRange(string[] values)
        {
            // Adds the values in array order and keeps duplicates; a null array throws from
            // List.AddRange.
            _serviceTypeVersion.AddRange(values);
        }

        /// <summary>
        /// Wrapper for ReadOnlyCollection of the private strings in the Title list
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Title
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<string>(_title); }
        }

        /// <summary>
        /// Wrapper to add a string to the Title list.
        /// </summary>
        /// <param name="value">A string to add to internal list.</param>
        internal void AddTitle(string value)
        {
            // Multiple titles are kept in the order read; nothing checks for duplicates or nulls.
            _title.Add(value);
        }

        /// <summary>
        /// Wrapper for ReadOnlyCollection of the private strings in the Abstract list
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Abstract
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<string>(_abstract); }
        }

        /// <summary>
        /// Wrapper to add a string to the Abstract list.
        /// </summary>
        /// <param name="value">A string to add to internal list.</param>
        internal void AddAbstract(string value)
        {
            // Abstracts, like titles, are kept as a list in the order read.
            _abstract.Add(value);
        }

        /// <summary>
        /// Wrapper for ReadOnlyCollection of the private strings in the Keywords list
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Keywords
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<string>(_keywords); }
        }

        /// <summary>
        /// Wrapper to add a string to the Keywords list.
        /// </summary>
        /// <param name="value">A string to add to internal list.</param>
        internal void AddKeyword(string value)
        {
            // Keywords are appended as given, so duplicates and nulls are kept.
            _keywords.Add(value);
        }

        /// <summary>
        /// A wrapper for the private string for Fees.
        /// </summary>
        public string Fees
        {
            get { return _fees; }
            // Setter is internal, so only this assembly fills the value; outside code sees it
            // read-only and null until it is set.
            internal set { _fees = value; }
        }

        /// <summary>
        /// A wrapper for the private string for AccessConstraints.
        /// </summary>
        public string AccessConstraints
        {
            get { return _accessConstraints; }
            // Null until set; the internal setter keeps outside callers from changing it.
            internal set { _accessConstraints = value; }
        }
    }
}
