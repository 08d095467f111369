/*
 * Holds the three URLs that the parser reads by name from ows:ExtendedCapabilities: RepositoryURL,
 * MapInfoManagerURL and MapInfoManagerEditURL.
 */
namespace LANVARIO.Ogc.Ows.Client
{
	public class LanvarioExtendedCapabilities
	{
		private string _repositoryUrl;
		private string _mapInfoManagerUrl;
		private string _editUrl;

		public string RepositoryUrl
		{
			get { return this._repositoryUrl; }
			set { this._repositoryUrl = value; }
		}

		public string MapInfoManagerUrl
		{
			get { return this._mapInfoManagerUrl; }
			set { this._mapInfoManagerUrl = value; }
		}

		public string EditUrl
		{
			get { return this._editUrl; }
			set { this._editUrl = value; }
		}

		/// <summary>
		/// True when at least one URL is non-empty. The parser stores the object only then, so when
		/// all three are null or empty nothing is attached.
		/// </summary>
		public bool CheckValid()
		{
			return !string.IsNullOrEmpty(this.RepositoryUrl)
				|| !string.IsNullOrEmpty(this.MapInfoManagerUrl)
				|| !string.IsNullOrEmpty(this.EditUrl);
		}
	}
}
