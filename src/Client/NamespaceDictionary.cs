using System;
using System.Collections.Generic;
using System.Text;

namespace LANVARIO.Ogc.Ows.Client
{
    /// <summary>
    /// <para>NamespaceDictionary is a dictionary of namespaces used for both <c>WriteNamespaceString</c> and <c>XmlWriter.WriteAddAttribute</c> functions.</para>
    /// </summary>
    public class NamespaceDictionary : IDictionary<string,string>
    {
        #region Private member variables

        /// <summary>
        /// Private storage for namespace prefix/URI pairs.
        /// </summary>
        private Dictionary<string,string> _namespaces = new Dictionary<string,string>();

        /// <summary>
        /// Private storage for unprefixed namespaces.
        /// </summary>
        private List<string> _namespacesNoPrefix = new List<string>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the NamespaceDictionary class.
        /// </summary>
        public NamespaceDictionary()
        {}

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns current size.
        /// </summary>
        public int Count
        {
			// Only prefixed pairs count, as only they are enumerated and copied; unprefixed URIs
			// are not pairs of this dictionary.
			get { return this._namespaces.Count; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add the namespace to the dictionary.
        /// </summary>
        /// <param name="prefix">DOM-conforming prefix.</param>
        /// <param name="uriString">Namespace URI.</param>
        public void AddNamespace(string prefix, string uriString)
        {
            // A null or empty prefix stores the URI as a default namespace, and duplicates are
            // allowed there.
            if (String.IsNullOrEmpty(prefix))
            {
                this._namespacesNoPrefix.Add(uriString);
            }
            else
            {
               // A duplicate prefix throws ArgumentException from Dictionary.Add.
               this._namespaces.Add(prefix, uriString);
            }
        }
        /// <summary>
        /// Remove the namespace from the dictionary.
        /// </summary>
        /// <param name="key">DOM-conforming prefix.</param>
        public void RemoveNamespace(string key)
        {
            // As in AddNamespace, a null or empty prefix stands for the unprefixed namespaces,
            // which are all removed.
            if (String.IsNullOrEmpty(key))
            {
                this._namespacesNoPrefix.Clear();
            }
            else
            {
                this._namespaces.Remove(key);
            }
        }
        /// <summary>
        /// Format for use in Get protocol string.
        /// </summary>
        /// <returns>String that shoulde be appened to the main request using an '&' character.</returns>
        public string FormatAsGetProtocolString()
        {
            StringBuilder sb = new StringBuilder();
            bool firstRun = true;
            foreach(string uriString in this._namespacesNoPrefix)
            {
                if (firstRun)
                {
                    firstRun = false;
                }
                else
                {
                    sb.Append(',');
                }
                // Unprefixed entries come first. For example one URI u plus prefix p mapped to v
                // gives "xmlns(u),xmlns(p=v)".
                sb.AppendFormat("xmlns({0})", uriString);
            }
            foreach (KeyValuePair<string, string> pair in this._namespaces)
            {
                if (firstRun)
                {
                    firstRun = false;
                }
                else
                {
                    sb.Append(',');
                }
                sb.AppendFormat("xmlns({0}={1})", pair.Key, pair.Value);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Format as XML attributes.
        /// </summary>
        /// <param name="w">An XmlTextWriter to write the namespace strings.</param>
        /// <exception cref="ArgumentNullException">Thrown if <c>w</c> is null.</exception>
        public void PublishAsXmlAttributes(System.Xml.XmlWriter w)
        {
            if (w == null) throw new ArgumentNullException("w");
            foreach (string uriString in this._namespacesNoPrefix)
            {
                // Writes a default namespace declaration for each unprefixed URI; more than one
                // would repeat the xmlns attribute.
                w.WriteAttributeString("xmlns", uriString);
            }
            foreach (KeyValuePair<string, string> pair in this._namespaces)
            {
                w.WriteAttributeString("xmlns", pair.Key, null, pair.Value);
            }
        }
        #endregion

        #region IDictionary<string,string> Members

        /// <summary>
        /// Register a new namespace associating it with a given key.
        /// </summary>
        /// <param name="key">DOM-conforming prefix.</param>
        /// <param name="value">Namespace URI.</param>
        public void Add(string key, string value)
        {
            // Unlike AddNamespace, an empty key goes into the prefixed map, not the unprefixed
            // list.
            this._namespaces.Add(key, value);
        }

        /// <summary>
        /// Query existence of a namespace bound to given prefix.
        /// </summary>
        /// <param name="key">The prefix to look for.</param>
        /// <returns>True of the prefix key exists, false otherwise.</returns>
        public bool ContainsKey(string key)
        {
            return this._namespaces.ContainsKey(key);
        }
        /// <summary>
        /// Set of keys currently registered.
        /// </summary>
        public ICollection<string> Keys
        {
            get { return this._namespaces.Keys; }
        }

        /// <summary>
        /// Remove a registered namespace by its prefix.
        /// </summary>
        /// <param name="key">The prefix to look for.</param>
        /// <returns>True if the prefix was found and removed.</returns>
        public bool Remove(string key)
        {
            // Removes prefixed entries only; unprefixed URIs can only be cleared by Clear.
            return this._namespaces.Remove(key);
        }

        /// <summary>
        /// Query existence of a namespace URI associated with a given prefix.
        /// </summary>
        /// <param name="key">The prefix associated with the namespace URI to look for.</param>
        /// <param name="value">A caller allocated storage for the namespace URI</param>
        /// <returns>True if succeeded getting the namespace URI.</returns>
        public bool TryGetValue(string key, out string value)
        {
            return this._namespaces.TryGetValue(key, out value);
        }

        public ICollection<string> Values
        {
            get { return this._namespaces.Values; }
        }

        public string this[string key]
        {
            get
            {
                return this._namespaces[key];
            }
            set
            {
                this._namespaces[key] = value;
            }
        }

		// ICollection<KeyValuePair<string,string>> Implementation

        public void Add(KeyValuePair<string, string> item)
        {
			// Routed through AddNamespace so that an empty key is kept as an unprefixed URI.
			this.AddNamespace(item.Key, item.Value);
		}

		public void Clear()
        {
			this._namespaces.Clear();
			this._namespacesNoPrefix.Clear();
		}

		public bool Contains(KeyValuePair<string, string> item)
        {
			// Contains, CopyTo and enumeration see only prefixed pairs, as Count does.
			return ((ICollection<KeyValuePair<string, string>>)this._namespaces).Contains(item);
		}

		public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
			((ICollection<KeyValuePair<string, string>>)this._namespaces).CopyTo(array, arrayIndex);
		}

		public bool IsReadOnly
        {
			get
			{
				return false;
			}
		}

		public bool Remove(KeyValuePair<string, string> item)
		{
			return ((ICollection<KeyValuePair<string, string>>)this._namespaces).Remove(item);
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return this._namespaces.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this._namespaces.GetEnumerator();
		}

		#endregion
	}
}
