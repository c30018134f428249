using Core.Portal.Chrome.Models;
namespace Core.Portal.Chrome.Shell;
/// <summary>Ready-to-render result of accepted-catalog projection.</summary>
public sealed record PortalShellCatalogProjection(int SchemaVersion,string CatalogVersion,string CatalogId,IReadOnlyList<PortalShellNavGroupModel> Navigation,IReadOnlyList<PortalShellSearchEntryModel> SearchEntries,IReadOnlyList<PortalShellProjectionDiagnostic> Diagnostics);
/// <summary>Failure diagnostic without accepted-only labels or targets.</summary>
public sealed record PortalShellProjectionDiagnostic(string Code,string StableId);
