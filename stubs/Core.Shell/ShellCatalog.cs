// Stand-in for the maker's Core.Shell package: the route-free shell catalog that
// Core.Portal.Chrome's PortalShellCatalogAdapter projects, and the host's hooks into it.
namespace Core.Shell.Contracts;

public sealed class ShellCatalog
{
    public int SchemaVersion { get; init; } = 1;
    public string CatalogVersion { get; init; } = "";
    public string CatalogId { get; init; } = "";
    public IReadOnlyList<ShellNavigationGroup> Navigation { get; init; } = [];
    public IReadOnlyList<ShellDestination> Destinations { get; init; } = [];
}

public sealed class ShellNavigationGroup
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public int Order { get; init; }
    public bool InitiallyExpanded { get; init; } = true;
    public IReadOnlyList<ShellNavigationSection> Sections { get; init; } = [];
}

public sealed class ShellNavigationSection
{
    public string Label { get; init; } = "";
    public int Order { get; init; }
    public IReadOnlyList<ShellNavigationItem> Items { get; init; } = [];
}

public sealed class ShellNavigationItem
{
    public string Id { get; init; } = "";
    public int Order { get; init; }
    public string DestinationId { get; init; } = "";
    public string? LabelOverride { get; init; }
    public string? IconKeyOverride { get; init; }
    public IReadOnlyList<string> RequirementKeys { get; init; } = [];
    public IReadOnlyList<ShellNavigationItem> Children { get; init; } = [];
}

public sealed class ShellDestination
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public string? Description { get; init; }
    public string? IconKey { get; init; }
    public IReadOnlyList<string> Keywords { get; init; } = [];
    public IReadOnlyList<string> RequirementKeys { get; init; } = [];
}

/// <summary>Decides from requirement keys whether the current user may see an entry; the host implements it.</summary>
public interface IShellVisibilityEvaluator
{
    bool IsVisible(IReadOnlyList<string> requirementKeys);
}

/// <summary>Maps a destination to the host's target, or null when the host has none; the host implements it.</summary>
public interface IShellTargetResolver<TTarget>
    where TTarget : class
{
    TTarget? Resolve(ShellDestination destination);
}
