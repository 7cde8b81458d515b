// Stand-in for the Syncfusion.Blazor package (served by no registry): only the members this
// repository calls. This file exists so that `using Syncfusion.Blazor;` resolves.
namespace Syncfusion.Blazor;

/// <summary>Marker type for the root namespace; callers only import the namespace.</summary>
public static class SyncfusionStub
{
}
