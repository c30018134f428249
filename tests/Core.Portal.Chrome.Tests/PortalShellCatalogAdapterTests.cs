/*
 * Runs PortalShellCatalogAdapter.Project on a hand-built catalog, with stub visibility and target
 * resolvers, and checks the projection it returns. Visibility denies any requirement list that
 * contains "admin", and the target resolver returns no target for "unrouted". The catalog mixes
 * ordering, overrides, child trees, denied items and unresolved targets, so one projection shows
 * how each case is sorted, dropped, recorded as a diagnostic, or carried into search entries.
 */
using Core.Portal.Chrome.Shell;
using Core.Shell.Contracts;

namespace Core.Portal.Chrome.Tests;

public class PortalShellCatalogAdapterTests
{
    private sealed class Visibility : IShellVisibilityEvaluator
    {
        public bool IsVisible(IReadOnlyList<string> requirementKeys) => !requirementKeys.Contains("admin");
    }

    private sealed class Targets : IShellTargetResolver<PortalShellTarget>
    {
        public PortalShellTarget? Resolve(ShellDestination destination) =>
            destination.Id == "unrouted" ? null : new PortalShellTarget("/" + destination.Id);
    }

    /// <summary>
    /// Builds a navigation item whose child items make it a tree.
    /// </summary>
    private static ShellNavigationItem Item(string id, int order, string destination, params ShellNavigationItem[] children) =>
        new() { Id = id, Order = order, DestinationId = destination, Children = children };

    [Fact]
    public void ProjectBuildsOrderedNavigationSearchEntriesAndDiagnostics()
    {
        var catalog = new ShellCatalog
        {
            SchemaVersion = 2,
            CatalogVersion = "v7",
            CatalogId = "portal",
            Destinations =
            [
                new() { Id = "orders", Label = "Orders", Description = "All orders", IconKey = "list", Keywords = ["sales"] },
                new() { Id = "open", Label = "Open orders" },
                new() { Id = "unrouted", Label = "Nowhere" },
                new() { Id = "audit", Label = "Audit", RequirementKeys = ["admin"] }
            ],
            Navigation =
            [
                new()
                {
                    // Group "second" is listed first but has Order 2. Its only item needs "admin",
                    // so the whole group is expected to disappear from the projection.
                    Id = "second", Order = 2,
                    Sections = [new() { Label = "Hidden", Items = [new() { Id = "admin-item", DestinationId = "orders", RequirementKeys = ["admin"] }] }]
                },
                new()
                {
                    Id = "first", Label = "Work", Order = 1, InitiallyExpanded = false,
                    Sections =
                    [
                        new() { Label = "Later", Order = 2, Items = [Item("nowhere", 1, "unrouted")] },
                        new()
                        {
                            Label = "Sooner", Order = 1,
                            Items =
                            [
                                Item("tree", 2, "orders", Item("child-b", 2, "audit"), Item("child-a", 1, "open")),
                                new() { Id = "plain", Order = 1, DestinationId = "open", LabelOverride = "Open now", IconKeyOverride = "bolt" }
                            ]
                        }
                    ]
                }
            ]
        };

        // Catalog metadata passes through unchanged, while navigation is sorted, filtered by
        // visibility and given resolved hrefs.
        var projection = PortalShellCatalogAdapter.Project(catalog, new Targets(), new Visibility());

        Assert.Equal((2, "v7", "portal"), (projection.SchemaVersion, projection.CatalogVersion, projection.CatalogId));
        // Only group "first" survives, because the denied item left "second" empty.
        var group = Assert.Single(projection.Navigation);
        Assert.Equal(("first", "Work", false), (group.Id, group.Label, group.InitiallyExpanded));
        // Sections are ordered by their Order values, not by their catalog order.
        Assert.Equal(["Sooner", "Later"], group.Sections.Select(section => section.Label));
        var link = Assert.Single(group.Sections[0].Links);
        // LabelOverride and IconKeyOverride take precedence over the destination's own label and
        // icon.
        Assert.Equal(("plain", "Open now", "/open", "bolt"), (link.Id, link.Label, link.Href, link.Icon));
        // An item with children becomes a tree, taking its label and icon from its destination.
        var tree = Assert.Single(group.Sections[0].Trees);
        Assert.Equal(("tree", "Orders", "list"), (tree.Id, tree.Label, tree.Icon));
        // child-b is dropped because "audit" requires admin. child-a uses the destination label
        // and the default "chevron_right" icon.
        var child = Assert.Single(tree.Links);
        Assert.Equal(("child-a", "Open orders", "chevron_right"), (child.Id, child.Label, child.Icon));
        // The "Later" section stays in place even though its only item had no target, leaving it
        // with no links or trees.
        Assert.Empty(group.Sections[1].Links);
        Assert.Empty(group.Sections[1].Trees);

        // Search entries follow destination order and leave out both the unrouted and the
        // admin-only destinations.
        Assert.Equal(["orders", "open"], projection.SearchEntries.Select(entry => entry.Href.TrimStart('/')));
        Assert.Equal(["sales"], projection.SearchEntries[0].Keywords);
        Assert.Contains(new PortalShellProjectionDiagnostic("target.unresolved", "unrouted"), projection.Diagnostics);
        Assert.Contains(new PortalShellProjectionDiagnostic("visibility.denied", "admin-item"), projection.Diagnostics);
        // The audit destination must not be reported as having an unresolved target.
        Assert.DoesNotContain(projection.Diagnostics, diagnostic => diagnostic.StableId == "audit" && diagnostic.Code == "target.unresolved");
    }
}
