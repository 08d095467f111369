namespace LANVARIO.CatalogBrowser
{
    ///<summary>
    /// Tracks the version for the assembly 
    /// using the same 4-tuple format as used in the Assembly MetaData but using strings
    ///</summary>
    internal class AssemblyVersionInfo2
    {
        /// <summary>
        /// Kept as strings, so these values can be joined into a dotted version text without
        /// formatting numbers.
        /// </summary>
        public const string MajorVersion = "4";
        public const string MinorVersion = "5";
        public const string BuildNumber = "0";
        public const string Revision = "1";
    }
}
