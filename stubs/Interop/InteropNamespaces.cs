// Stand-in for two vendor assemblies that the project imports with `using` but of which it calls no
// member: the simulator automation object utilities (COM interop library, imported by AppUtils.cs)
// and the service helper assembly (imported by ServiceUtils.cs). Neither is in the repository; only
// their namespaces are declared here so the imports resolve.
namespace AspenCxsObjectUtilsLibrary { }
namespace Aspen.Manufacturing.AOL.Helpers { }
