using System.Reflection;
using LANVARIO.CatalogBrowser;

[assembly: AssemblyVersion(AssemblyVersionInfo2.MajorVersion + "." + AssemblyVersionInfo2.MinorVersion + "." + AssemblyVersionInfo2.BuildNumber + "." + AssemblyVersionInfo2.Revision)]
[assembly: AssemblyFileVersion(AssemblyVersionInfo2.MajorVersion + "." + AssemblyVersionInfo2.MinorVersion + "." + AssemblyVersionInfo2.BuildNumber + "." + AssemblyVersionInfo2.Revision)]
