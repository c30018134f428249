/*
 * Builds the render model for a navigation catalog: every destination is resolved once up front,
 * then groups, sections and items are walked by their Order values to produce links and one-level
 * trees, alongside a flat search list. A single diagnostics list is shared by the walk; it is
 * seeded with destination resolution codes and extended whenever an item fails its own visibility
 * check.
 */
using Core.Portal.Chrome.Models;
using Core.Shell.Contracts;
using Core.Shell.Resolution;
namespace Core.Portal.Chrome.Shell;
/// <summary>Projects an accepted route-free catalog with target resolution at the Portal boundary.</summary>
public static class PortalShellCatalogAdapter
{
 public static PortalShellCatalogProjection Project(ShellCatalog catalog,IShellTargetResolver<PortalShellTarget> targets,IShellVisibilityEvaluator visibility)
 {
  // Resolutions are keyed by destination Id with ordinal comparison, so a repeated Id makes
  // ToDictionary throw.
  ArgumentNullException.ThrowIfNull(catalog);var resolutions=ShellCatalogProjector.ResolveDestinations(catalog,visibility,targets).ToDictionary(resolution=>resolution.Destination.Id,StringComparer.Ordinal);List<PortalShellProjectionDiagnostic> diagnostics=resolutions.Values.Where(resolution=>resolution.DiagnosticCode is not null).Select(resolution=>new PortalShellProjectionDiagnostic(resolution.DiagnosticCode!,resolution.Destination.Id)).ToList();
  // A group survives only when at least one section yields a link or tree; empty sections inside a
  // kept group are still emitted.
  PortalShellNavGroupModel[] groups=catalog.Navigation.OrderBy(group=>group.Order).Select(group=>new PortalShellNavGroupModel{Id=group.Id,Label=group.Label,InitiallyExpanded=group.InitiallyExpanded,Sections=group.Sections.OrderBy(section=>section.Order).Select(section=>ProjectSection(section,resolutions,visibility,diagnostics)).ToArray()}).Where(group=>group.Sections.Any(section=>section.Links.Count>0||section.Trees.Count>0)).ToArray();
  // Search entries come from every visible, resolved destination, whether or not a navigation item
  // points at it.
  PortalShellSearchEntryModel[] entries=resolutions.Values.Where(resolution=>resolution.IsVisible&&resolution.IsResolved&&resolution.Target is not null).Select(resolution=>new PortalShellSearchEntryModel{Label=resolution.Destination.Label,Href=resolution.Target!.Href,Category="NAVIGATION",Description=resolution.Destination.Description,Keywords=resolution.Destination.Keywords}).ToArray();
  return new(catalog.SchemaVersion,catalog.CatalogVersion,catalog.CatalogId,groups,entries,diagnostics);
 }
 private static PortalShellNavSectionModel ProjectSection(ShellNavigationSection section,IReadOnlyDictionary<string,ShellDestinationResolution<PortalShellTarget>> resolutions,IShellVisibilityEvaluator visibility,List<PortalShellProjectionDiagnostic> diagnostics)
 {
  var links=new List<PortalShellNavLinkModel>();var trees=new List<PortalShellNavTreeModel>();
  foreach(ShellNavigationItem item in section.Items.OrderBy(item=>item.Order))
  {
   // A skipped parent also drops its children, since they are never visited.
   if(!TryProjectLink(item,resolutions,visibility,diagnostics,out PortalShellNavLinkModel? link))continue;
   // A tree takes the parent's label and icon but not its href; only direct children are
   // projected, and the tree is kept even if every child fails.
   if(item.Children.Count==0)links.Add(link);else trees.Add(new(){Id=item.Id,Label=link.Label,Icon=link.Icon,Links=item.Children.OrderBy(child=>child.Order).Select(child=>TryProjectLink(child,resolutions,visibility,diagnostics,out var childLink)?childLink:null).Where(child=>child is not null).Cast<PortalShellNavLinkModel>().ToArray()});
  }
  return new PortalShellNavSectionModel{Label=section.Label,Links=links,Trees=trees};
 }
 private static bool TryProjectLink(ShellNavigationItem item,IReadOnlyDictionary<string,ShellDestinationResolution<PortalShellTarget>> resolutions,IShellVisibilityEvaluator visibility,List<PortalShellProjectionDiagnostic> diagnostics,out PortalShellNavLinkModel? link)
 {link=null; if(!visibility.IsVisible(item.RequirementKeys)){diagnostics.Add(new("visibility.denied",item.Id));return false;}
  // A missing, hidden or unresolved destination returns false without adding a diagnostic, unlike
  // a denied item.
  if(!resolutions.TryGetValue(item.DestinationId,out ShellDestinationResolution<PortalShellTarget>? resolution)||!resolution.IsVisible||!resolution.IsResolved||resolution.Target is null)return false;
  // Label and icon prefer the item overrides, then the destination's values, and the icon falls
  // back to chevron_right when both are null.
  link=new(){Id=item.Id,Label=item.LabelOverride??resolution.Destination.Label,Href=resolution.Target.Href,Icon=item.IconKeyOverride??resolution.Destination.IconKey??"chevron_right",Description=resolution.Destination.Description};return true;
 }
}
