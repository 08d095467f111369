using System;
using System.Xml;
using System.Xml.XPath;

namespace LANVARIO.Ogc.Ows
{
    /// <summary>
    /// basic extensions to make publishing the OGC metadata document easier.
    /// </summary>
    public static class XmlUtilities
    {
        /// <summary>
        /// This method tests to see if two namespaces are equivalent.
        ///  First test if the strings are equivalent, and if so return true.
        ///  As the prefix is not in and of itself guaranteed to be unique, 
        ///  use the IXmlNamespaceResolver to look up the values being passed 
        ///  to determine if they are also equivalent namespaces.
        /// </summary>
        /// <param name="prefix1">Primary prefix/namespace</param>
        /// <param name="prefix2">Secondary prefix/namespace</param>
        /// <param name="nsr">IXmlNamespaceResolver for the containing document.</param>
        /// <returns>true if prefix1 is equivalent to prefix2</returns>
        public static bool IsEquivalentNamespace(string prefix1, string prefix2, IXmlNamespaceResolver nsr)
        {
            // Prefixes are compared case-insensitively, and so are the resolved namespace URIs;
            // two prefixes bound to the same URI count as equal even when their text differs.
            bool bEqual = false;
            // Test the raw stings first.
            bEqual = String.Compare(prefix1, prefix2, StringComparison.OrdinalIgnoreCase) == 0;
            if (!bEqual && nsr != null)
            {
                // An unbound prefix resolves to null and is equivalent to no other prefix.
                bEqual = nsr.LookupNamespace(prefix1) != null &&
                    String.Compare(nsr.LookupNamespace(prefix1), nsr.LookupNamespace(prefix2), StringComparison.OrdinalIgnoreCase) == 0;
            }
            return bEqual;
        }
        /// <summary>
        /// helper method with added parameter for IXmlNamespaceResolver
        /// </summary>
        /// <param name="node">Node containing a child; XmlElement, XmlNode, etc.</param>
        /// <param name="child">child searched for by string name</param>
        /// <param name="nsr">IXmlNamespaceResolver for the containing document.</param>
        /// <returns>the first matching child node of the node provided, or null if there is no match.</returns>
        public static XPathNavigator FindChild(IXPathNavigable node, string child, IXmlNamespaceResolver nsr)
        {
            // If the argument is already a navigator it is used directly, so its position stays
            // shared with the caller; other node types get a new navigator.
            XPathNavigator xpn = node as XPathNavigator;
            if (xpn == null)
            {
                xpn = node.CreateNavigator();
            }
            // Leaves without children return null early, before an XPath is evaluated.
            if (!xpn.HasChildren)
                return null;
            // The child argument is an XPath expression, not only a name; prefixed names need the
            // resolver, and without one a prefixed expression throws.
            XPathNodeIterator xpni = (nsr != null) ? xpn.Select(child, nsr) : xpn.Select(child);
            if (xpni != null)
            {
                if (xpni.MoveNext())
                {
                    return xpni.Current;
                }
            }
            return null;
        }
        /// <summary>
        /// helper method
        /// </summary>
        /// <param name="node">Node containing a child; XmlElement, XmlNode, etc.</param>
        /// <param name="child">child searched for by string name</param>
        /// <returns>the first matching child node of the node provided, or null if there is no match.</returns>
        public static XPathNavigator FindChild(IXPathNavigable node, string child)
        {
            return FindChild(node, child, null);
        }
        /// <summary>
        /// helper method
        /// </summary>
        /// <param name="node">Node containing an attribute; XmlElement, XmlNode, etc.</param>
        /// <param name="attribute">attribute searched for by string name</param>
        /// <returns>a navigator positioned on the matching attribute, or null if there is no match.</returns>
        public static XPathNavigator FindAttribute(IXPathNavigable node, string attribute)
        {
            // A new navigator is always created here, so moving across attributes does not move
            // the caller's navigator.
            XPathNavigator xpn = node.CreateNavigator();
            if (!xpn.HasAttributes)
                return null;
            bool bCur = xpn.MoveToFirstAttribute();
            while (bCur)
            {
                // Matches the qualified Name, prefix included; "xlink:href" and "href" are
                // different keys.
                if (xpn.Name == attribute)
                    return xpn;
                bCur = xpn.MoveToNextAttribute();
            }
            return null;
        }
        /// <summary>
        /// adds extension to IXPathNavigable allowing call of a return on FindChild
        /// </summary>
        /// <param name="xpn">startiing node</param>
        /// <param name="child">name of the child sought</param>
        /// <returns>if found, the child node else null</returns>
        public static XPathNavigator GetChildNode(this XPathNavigator xpn, string child)
        {
            return (FindChild(xpn, child));
        }
        /// <summary>
        /// adds extension to IXPathNavigable allowing call of a return on FindChild
        /// </summary>
        /// <param name="xpn">starting node</param>
        /// <param name="child">name of the child sought</param>
        /// <param name="nsr">IXmlNamespaceResolver for the containing document.</param>
        /// <returns>if found, the child node else null</returns>
        public static XPathNavigator GetChildNode(this XPathNavigator xpn, string child, IXmlNamespaceResolver nsr)
        {
            return (FindChild(xpn, child, nsr));
        }

        /// <summary>
        /// allows extension method usage to simplify code demands; chaining GetAttribute("x").Value
        /// </summary>
        /// <param name="xpn">starting node</param>
        /// <param name="attribute">name of the attribute sought</param>
        /// <returns>if found, the attribute node else null</returns>
        public static XPathNavigator GetAttribute(this XPathNavigator xpn, string attribute)
        {
            return FindAttribute(xpn, attribute);
        }
        /// <summary>
        /// this method return the value of the first match of name - works upon local names or upon names w/prefixes.
        /// </summary>
        /// <param name="xpn">starting node</param>
        /// <param name="child">name of the node sought</param>
        /// <returns>if found, the text value of the first match else an empty string</returns>
        public static string GetChildString(this XPathNavigator xpn, string child)
        {
            // Only direct element children are checked, and the name is compared with its prefix,
            // case-sensitively.
            foreach (XPathNavigator xpnSub in xpn.SelectChildren(XPathNodeType.Element))
            {
                if (xpnSub.Name == child)
                    return xpnSub.Value;
            }
            return string.Empty;
        }
        /// <summary>
        /// Uses the XPathNavigator to get the first node matching the Uri and name of the child sought
        /// </summary>
        /// <param name="xpn">the parent node, or empty</param>
        /// <param name="child">the child node by name sought</param>
        /// <param name="namespaceUri">the namespace uri of the child node sought</param>
        /// <returns>the text of the child node requested, or an empty string if not found</returns>
        public static string GetChildString(this XPathNavigator xpn, string child, Uri namespaceUri)
        {
            // Throws NullReferenceException if namespaceUri is null.
            return GetChildString(xpn, child, namespaceUri.AbsoluteUri);
        }
        /// <summary>
        /// Uses the XPathNavigator to get the first node matching the Uri and name of the child sought
        /// </summary>
        /// <param name="xpn">the parent node, or empty</param>
        /// <param name="child">the child node by name sought</param>
        /// <param name="namespaceURI">the namespace uri of the child node sought</param>
        /// <returns>the text of the child node requested, or an empty string if not found</returns>
        public static string GetChildString(this XPathNavigator xpn, string child, string namespaceURI)
        {
            // Matches by local name plus namespace URI, so the prefix used in the document does
            // not matter.
            XPathNodeIterator xpni = xpn.SelectChildren(child, namespaceURI);
            if (xpni.MoveNext())
            {
                return xpni.Current.Value;
            }
            return string.Empty;
        }
        /// <summary>
        /// Override of GetChildString, but retrieving an array of the string values of all matching child elements.
        /// </summary>
        /// <param name="xpn">the parent node, or empty</param>
        /// <param name="child">the child node by name sought</param>
        /// <param name="namespaceURI">the namespace uri of the child node sought</param>
        /// <param name="bSort">should just return alphbetical list, or other sorting</param>
        /// <param name="bDescendingSort">should the alpha list be reveresed</param>
        /// <returns>the strings of the matching child nodes, or an empty array of strings if not found</returns>
        public static string[] GetChildStrings(this XPathNavigator xpn, string child, string namespaceURI, bool bSort = true, bool bDescendingSort = true)
        {
            XPathNodeIterator xpni = xpn.SelectChildren(child, namespaceURI);
            System.Collections.Generic.List<string> alpha = new System.Collections.Generic.List<string>();
            while (xpni.MoveNext())
            {
                alpha.Add(xpni.Current.Value);
            }
            // Default ordinal-independent List.Sort uses the current culture, then reverses for
            // descending order; for example "a","c","b" comes back as "c","b","a".
            if (bSort)
            {
                alpha.Sort();
                if (bDescendingSort)
                {
                    alpha.Reverse();
                }
            }
            return alpha.ToArray();
        }
        /// <summary>
        /// this method return the value of a attribute if found.
        /// </summary>
        /// <param name="xpn">starting node</param>
        /// <param name="attribute">name of the attribute sought</param>
        /// <returns>if found, the text value of the first match else an empty string</returns>
        public static string GetAttributeString(this XPathNavigator xpn, string attribute)
        {
            XPathNavigator xpnAtt = FindAttribute(xpn, attribute);
            if (xpnAtt != null)
                return xpnAtt.Value;
            // An empty string here cannot tell a missing attribute from one that is present but
            // empty.
            return string.Empty;
        }
    }
}
