using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// Base class for the getCapabilities operations' request.
    /// </summary>
    public class GetCapabilitiesRequestBase : AbstractRequest
    {
        // Accepted versions
        private string _acceptVersionString;
        // Update sequence
        private string _updateSequence;
        //  wanted section
        private string _sectionString;
        // Accepted Format
        private string _acceptFormatsString;

        /// <summary>
        /// GetCapabilities class designed for a specific WMS Service Type.
        /// </summary>
        /// <param name="serviceUrl">Url to WMS representing Service type.</param>
        /// <param name="serviceName">
        /// Name of a WMS Service type.
        /// WFS - Web Feature Service, WCS - Web Coverage Service
        /// </param>
        public GetCapabilitiesRequestBase(string serviceUrl, string serviceName)
            : this(DEFAULT_PROTOCOL_METHOD, serviceUrl, serviceName)
        {
        }

        /// <summary>
        /// These are set when the object is created, before any constructor body runs, so every
        /// constructor starts with empty lists.
        /// </summary>
        private List<string> _acceptVersion = new List<string>();
        private List<string> _sections      = new List<string>();
        private List<string> _acceptFormats = new List<string>();

        /// <summary>
        /// GetCapabilities class designed for a specific WMS Service Type.
        /// </summary>
        /// <param name="requestMethod">Operation protocol method type (Get or Post).</param>
        /// <param name="serviceUrl">Url to WMS representing Service type.</param>
        /// <param name="serviceName">
        /// Name of a WMS Service type.
        /// WFS - Web Feature Service, WCS - Web Coverage Service
        /// </param>
        public GetCapabilitiesRequestBase(ProtocolMethod requestMethod, string serviceUrl, string serviceName)
            : base(requestMethod, serviceUrl, serviceName, Common.GET_CAPABILITIES)
        {
        }

        /// <summary>
        /// Default Get request type.
        /// </summary>
        public static ProtocolMethod DEFAULT_PROTOCOL_METHOD
        {
            get
            {
                return ProtocolMethod.Get;
            }
        }

        //-------------------------------
        // Accepted versions
        #region Accepted Versions

        /// <summary>
        /// Gets or sets the accepted versions.
        /// </summary>
        public string AcceptVersions
        {
            get
            {
                return AcceptVersionToString();
            }
            set
            {
                AddAcceptVersions(value);
            }
        }

        /// <summary>
        /// Gets a list of accepted versions.
        /// </summary>
        public Collection<string> AcceptVersionList
        {           
            get
            {
                // The collection wraps the list itself, so adding through it changes the list;
                // the cached joined string is cleared so that the next read rebuilds it.
                _acceptVersionString = null;
                return new Collection<string>(_acceptVersion);
            }
        }

        /// <summary>
        /// Accept versions. May be one or more separated with a comma, and in order of preference.
        /// For example, "1.0.0" or "1.0.0,0.9", etc.
        /// </summary>
        /// <param name="versionString">Sequence of versions numbers.</param>
        protected void AddAcceptVersions(string versionString)
        {
            // A null or empty value is ignored; values are only ever added, so setting the
            // property again adds more instead of replacing.
            if (string.IsNullOrEmpty(versionString))
            {
                return;
            }

            if (versionString.IndexOf(',') >= 0)
            {
                // Parts are kept as split, so "1.1.0, 1.0.0" keeps the leading space and ",," adds
                // an empty entry.
                foreach (string v in versionString.Split(new char[]{','}))
                {
                    _acceptVersion.Add(v);
                }
            }
            else
            {
                _acceptVersion.Add(versionString);
            }

            // Clearing the cache makes the next read rebuild the joined string, e.g.
            // ["1.1.0","1.0.0"] gives "1.1.0,1.0.0".
            _acceptVersionString = null;
        }

        /// <summary>
        /// Returns a string containing all versions supported by the client, in order of preference.
        /// </summary>
        /// <returns>Version numbers in a string.</returns>
        protected string AcceptVersionToString()
        {
            if (_acceptVersionString == null)
            {
                _acceptVersionString = Common.ConcatStringValues(_acceptVersion, ',');
            }

            return _acceptVersionString;
        }

        #endregion

        //-------------------------------
        // Update Sequence
        #region Update Sequence

        /// <summary>
        /// Gets or sets the Update Sequence. By default, the last update will be sent back (OGC 06-121r3 - Version 1.1.0).
        /// </summary>
        public string UpdateSequence
        {
            get
            {
                return _updateSequence;
            }
            set
            {
                _updateSequence = value;
            }
        }

        #endregion

        //-------------------------------
        // Sections
        #region Sections

        /// <summary>
        /// Gets the list of requested Section.
        /// </summary>
        public string Sections
        {
            get
            {
                return SectionsToString();
            }
        }

        /// <summary>
        /// Specifies a desired section of capabilities that the WMS server should return.
        /// </summary>
        /// <param name="sectionType">Section of capabilities.</param>
        public virtual void AddSection(SectionType sectionType)
        {
            // A value not defined in SectionType gives null and is skipped without any error.
            string section = Enum.GetName(typeof(SectionType), sectionType);

            if (section != null)
            {
                AddSection(section, false);
            }
        }

        /// <summary>
        /// Gets a list of sections.
        /// </summary>
        public Collection<string> SectionList
        {
            get
            {
                _sectionString = null;
                return new Collection<string>(_sections);
            }
        }

        /// <summary>
        /// Adds a requested section to serve.
        /// </summary>
        /// <param name="section">Tag representing a section.</param>
        /// <param name="validate">Whether <paramref name="section"/> should be validated.</param>
        protected void AddSection(string section, bool validate)
        {
            // The validate flag is not used; sections are added as given, and duplicates are kept.
            _sections.Add(section);
            _sectionString = null;
        }

        /// <summary>
        /// Concatenates requested sections into a string. 
        /// </summary>
        /// <returns>Section string separated by commas.</returns>
        protected string SectionsToString()
        {
            if (_sectionString == null)
            {
                _sectionString = Common.ConcatStringValues(_sections, ',');
            }

            return _sectionString;
        }

        #endregion
        
        //-------------------------------
        // Accepted Formats
        #region Accepted Formats

        /// <summary>
        /// Gets or sets list of acceptable formats, with the most preferred acceptable
        /// format first; more than one format may be specified separated by a comma.
        /// </summary>
        public string AcceptFormats
        {
            get
            {
                return AcceptFormatsToString();
            }
            set
            {
                AddAcceptFormats(value);
            }
        }

        /// <summary>
        /// Gets a list of all acceptable formats.
        /// </summary>
        public Collection<string> AcceptFormatList
        {
            get
            {
                _acceptFormatsString = null;
                return new Collection<string>(_acceptFormats);
            }
        }

        /// <summary>
        /// Adds accepted formats, to be negotiated with WMS server.
        /// </summary>
        /// <param name="acceptFormatString">One or more format strings.</param>
        protected void AddAcceptFormats(string acceptFormatString)
        {
            if (string.IsNullOrEmpty(acceptFormatString))
            {
                return;
            }

            // Split as for versions: parts keep their spaces and order, with the preferred format
            // first.
            if (acceptFormatString.IndexOf(',') >= 0)
            {
                foreach (string v in acceptFormatString.Split(new char[] { ',' }))
                {
                    _acceptFormats.Add(v);
                }
            }
            else
            {
                _acceptFormats.Add(acceptFormatString);
            }
        
            _acceptFormatsString = null;
        }
        
        /// <summary>
        /// Gets all accepted formats.
        /// </summary>
        /// <returns>String containing accepted formats.</returns>
        protected string AcceptFormatsToString()
        {
            if (_acceptFormatsString == null)
            {
                _acceptFormatsString = Common.ConcatStringValues(_acceptFormats, ',');
            }

            return _acceptFormatsString;
        }

        #endregion
    }
}
