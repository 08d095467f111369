/*
 * One HTTP endpoint URL with its own parameter and constraint lists. The parser appends to the
 * lists through the internal properties, and public callers get read-only wrappers over the same
 * lists.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;

namespace LANVARIO.Ogc.Ows.Client
{
	/// <summary>
	/// A single operation request for HTTP.
	/// </summary>
	[DefaultProperty("Url")]
	public class HttpRequest
	{
		private string _url;
		public string Url
		{
			get { return _url; }
			set { this._url = value; }
		}

		public ReadOnlyCollection<NamedWithValues> Parameters
		{
			get { return new ReadOnlyCollection<NamedWithValues>(this._parameters); }
		}
		/// <summary>
		/// Hands out the mutable list itself, so ParseConstraintsAndParameters can append to it in
		/// place.
		/// </summary>
		internal List<NamedWithValues> ParametersInternal
		{
			get { return this._parameters; }
		}
		private List<NamedWithValues> _parameters = new List<NamedWithValues>();

		public ReadOnlyCollection<NamedWithValues> Constraints
		{
			get { return new ReadOnlyCollection<NamedWithValues>(this._constraints); }
		}
		internal List<NamedWithValues> ConstraintsInternal
		{
			get { return this._constraints; }
		}
		private List<NamedWithValues> _constraints = new List<NamedWithValues>();

		/// <summary>
		/// Shows the URL, which is set from the href attribute when AddGet or AddPost builds the
		/// request.
		/// </summary>
		public override string ToString()
		{
			return this.Url;
		}

	}
}
