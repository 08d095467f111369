using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// Base of the described parts of a capabilities document: holds their titles, abstracts and
    /// keywords.
    /// </summary>
    public abstract class Entity
    {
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
        /// Wrapper for ReadOnlyCollection of the private strings in the Title list
        /// </summary>
        public ReadOnlyCollection<string> Title
        {
            get { return new ReadOnlyCollection<string>(_title); }
        }

        /// <summary>
        /// Wrapper to add a string to the Title list.
        /// </summary>
        /// <param name="value">A string to add to internal list.</param>
        internal void AddTitle(string value)
        {
            _title.Add(value);
        }

        /// <summary>
        /// Wrapper for ReadOnlyCollection of the private strings in the Abstract list
        /// </summary>
        public ReadOnlyCollection<string> Abstract
        {
            get { return new ReadOnlyCollection<string>(_abstract); }
        }

        /// <summary>
        /// Wrapper to add a string to the Abstract list.
        /// </summary>
        /// <param name="value">A string to add to internal list.</param>
        internal void AddAbstract(string value)
        {
            _abstract.Add(value);
        }

        /// <summary>
        /// Wrapper for ReadOnlyCollection of the private strings in the Keywords list
        /// </summary>
        public ReadOnlyCollection<string> Keywords
        {
            get { return new ReadOnlyCollection<string>(_keywords); }
        }

        /// <summary>
        /// Wrapper to add a string to the Keywords list.
        /// </summary>
        /// <param name="value">A string to add to internal list.</param>
        internal void AddKeyword(string value)
        {
            _keywords.Add(value);
        }
    }
}
