using System.Xml.XPath;

namespace LANVARIO.Ogc.Ows
{
	/// <summary>
	/// OGC 06-121r3
	/// Types of the main sections of OWS capabilities metadata.
    /// * All => insert the entire OWS capabilities document.
	/// </summary>
	public enum SectionType 
	{
		/// <summary>
		/// All sections => the entire ows:Capabilities metadataentry.
		/// </summary>
		All,
		/// <summary>
		/// ows:ServiceIdentification section.
		/// </summary>
		ServiceIdentification,
		/// <summary>
		/// ows:ServiceProvider section.
		/// </summary>
		ServiceProvider,
		/// <summary>
		/// ows:OperationsMetadata section.
		/// </summary>
		OperationsMetadata,
		/// <summary>
		/// ows:Contents section.
		/// </summary>
		Contents
	};
}
