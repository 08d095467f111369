/*
 * One entry of ows:OperationsMetadata, holding its name attribute and its HTTP Get and Post
 * endpoints. It also keeps the parameters and constraints given directly on the operation, apart
 * from those of each endpoint and those of OperationsMetadata as a whole.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANVARIO.Ogc.Ows.Client
{
	/// <summary>
	/// A single operation.
	/// </summary>
	[DefaultProperty("Name")]
	public class Operation
	{
		private string _name;
		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		public HttpDcp Http
		{
			get { return this._http; }
			// Http starts as an empty HttpDcp; setting a new one drops any endpoints already
			// added.
			set { this._http = value; }
		}
		private HttpDcp _http = new HttpDcp();

		public ReadOnlyCollection<NamedWithValues> Parameters
		{
			get { return new ReadOnlyCollection<NamedWithValues>(this._parameters); }
		}
		internal List<NamedWithValues> ParametersInternal
		{
			get { return this._parameters; }
		}
		private List<NamedWithValues> _parameters = new List<NamedWithValues>();

		public ReadOnlyCollection<NamedWithValues> Constraints
		{
			get { return new ReadOnlyCollection<NamedWithValues>(this._constraints); }
		}
		/// <summary>
		/// The parser appends to this list in place; the public Constraints property wraps the same
		/// list.
		/// </summary>
		internal List<NamedWithValues> ConstraintsInternal
		{
			get { return this._constraints; }
		}
		private List<NamedWithValues> _constraints = new List<NamedWithValues>();

		public override string ToString()
		{
			return this._name;
		}
	}
}
