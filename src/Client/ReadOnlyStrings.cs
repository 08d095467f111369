using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// Read Only String Collection.
    /// </summary>
    public class ReadOnlyStrings : ReadOnlyCollection<string>
    {
        /// <summary>
        /// Read only string from a IList of string.
        /// </summary>
        /// <param name="list">List of strings.</param>
        public ReadOnlyStrings(IList<string> list)
            : base(list)
        {
        }

        /// <summary>
        /// Get the strings from the Collection as a paragraph.
        /// </summary>
        public string Paragraph
        {
            get
            {
                string para = "";
                bool   first = true;

                // Items are joined with ". " and no ending period, e.g. ["a","b"] gives "a. b"; an
                // empty collection gives "".
                foreach (string str in this.Items)
                {
                    if( first == true )
                    {
                        first = false;
                    }
                    else
                    {
                        para += ". ";
                    }
                    para += str;
                }

                return para;
            }
        }

        /// <summary>
        /// Get the strings from the Collection as a paragraph with line breaks between each item.
        /// </summary>
        public string Paragraphs
        {
            get
            {
                string para = "";
                bool   first = true;

                // Items are joined with CRLF and no trailing break, e.g. ["a","b"] gives "a\r\nb".
                foreach (string str in this.Items)
                {
                    if( first == true )
                    {
                        first = false;
                    }
                    else
                    {
                        para += "\r\n"; 
                    }
                    para += str;
                }

                return para;
            }
        }

        /// <summary>
        /// Get the strings from the Collection as a list.
        /// </summary>
        public string List
        {
            get
            {
                string lst = "";
                bool   first = true;

                // Items are joined with ", ", e.g. ["a","b","c"] gives "a, b, c"; a single item is
                // returned as is.
                foreach (string str in this.Items)
                {
                    if( first == true )
                    {
                        first = false;
                    }
                    else
                    {
                        lst += ", ";
                    }
                    lst += str;
                }

                return lst;
            }
        }
    }
}
