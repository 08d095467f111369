/*
 * A named Parameter or Constraint with its values, one value per child element, kept in document
 * order.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANVARIO.Ogc.Ows.Client
{
	/// <summary>
	/// A name with values hash for named parameters and constraints.
	/// </summary>
	[DefaultProperty("Name")]
	public class NamedWithValues
	{
		private string _name;

		public string Name
		{
			get { return this._name; }
			// Only code in the same assembly, the parser, can set the name; outside callers can
			// only read it.
			internal set { this._name = value; }
		}

		public ReadOnlyCollection<string> Values
		{
			get
			{
				return new ReadOnlyCollection<string>(this._values);
			}
		}
		/// <summary>
		/// Appends without checking, so a value repeated in the document stays repeated.
		/// </summary>
		internal void AddValue(string value)
		{
			this._values.Add(value);
		}
		private List<string> _values = new List<string>();

		public override string ToString()
		{
			return this._name;
		}
	}
}
