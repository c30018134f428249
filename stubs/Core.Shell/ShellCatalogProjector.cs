// Stand-in for the maker's Core.Shell package: resolves a catalog's destinations
// for Core.Portal.Chrome's PortalShellCatalogAdapter.
using Core.Shell.Contracts;

namespace Core.Shell.Resolution;

public sealed record ShellDestinationResolution<TTarget>(
    ShellDestination Destination,
    bool IsVisible,
    bool IsResolved,
    TTarget? Target,
    string? DiagnosticCode)
    where TTarget : class;

public static class ShellCatalogProjector
{
    public const string TargetUnresolved = "target.unresolved";

    /// <summary>
    /// Checks each destination's visibility; resolves each visible one to a target.
    /// A visible destination without a target carries <see cref="TargetUnresolved"/>.
    /// </summary>
    public static IReadOnlyList<ShellDestinationResolution<TTarget>> ResolveDestinations<TTarget>(
        ShellCatalog catalog,
        IShellVisibilityEvaluator visibility,
        IShellTargetResolver<TTarget> targets)
        where TTarget : class
    {
        return catalog.Destinations.Select(destination =>
        {
            if (!visibility.IsVisible(destination.RequirementKeys))
            {
                return new ShellDestinationResolution<TTarget>(destination, false, false, null, null);
            }

            var target = targets.Resolve(destination);
            return new ShellDestinationResolution<TTarget>(
                destination, true, target is not null, target, target is null ? TargetUnresolved : null);
        }).ToArray();
    }
}
