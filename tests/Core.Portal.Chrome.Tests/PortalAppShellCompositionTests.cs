/*
 * Unit tests that pin down the static layout rules of PortalAppShellComposition: how apps and
 * utilities are split between the bottom bar and an overflow menu, how launcher applications are
 * filtered, deduplicated and grouped, and how the active navigation link is chosen for a path.
 * Each test builds plain model arrays with small helpers and checks the results by id, so the
 * order of each expected array is part of the assertion.
 */
using Core.Portal.Chrome.Models;
using Core.Portal.Chrome.Shell;

namespace Core.Portal.Chrome.Tests;

public class PortalAppShellCompositionTests
{
    /// <summary>
    /// Builds an app with only an id and an optional badge count; apps left without a badge add
    /// nothing to the overflow sums below.
    /// </summary>
    private static PortalShellAppModel App(string id, int? badge = null) => new() { Id = id, BadgeCount = badge };

    /// <summary>
    /// The label is the upper-cased id, so no test sets labels by hand; href defaults to the root
    /// path and the group to Applications.
    /// </summary>
    private static PortalShellApplicationModel Application(string id, string href = "/", string group = "Applications") =>
        new() { Id = id, Label = id.ToUpperInvariant(), Href = href, GroupLabel = group };

    [Fact]
    public void AppRailAndBottomBarSplitSixAppsIntoFourSlotsAndOverflow()
    {
        // Six apps plus one utility make seven entries, and CombineApps puts utilities after apps,
        // so a to d fill the bottom bar and e, f and help go to overflow.
        PortalShellAppModel[] apps = [App("a"), App("b"), App("c"), App("d"), App("e", 2), App("f")];
        PortalShellAppModel[] utilities = [App("help", 3)];
        var all = PortalAppShellComposition.CombineApps(apps, utilities);

        Assert.Equal(["a", "b", "c", "d"], PortalAppShellComposition.ResolveBottomBarApps(all).Select(app => app.Id));
        Assert.Equal(["e", "f", "help"], PortalAppShellComposition.ResolveOverflowApps(all).Select(app => app.Id));
        // The overflow badge is the sum over overflow entries only: e (2) plus help (3) gives 5.
        Assert.Equal(5, PortalAppShellComposition.ResolveOverflowBadgeCount(all));
        // Selection ids match ignoring case: HELP finds the help utility, which sits in overflow,
        // while a sits in the bottom bar.
        Assert.True(PortalAppShellComposition.IsOverflowAppSelected(all, "HELP"));
        Assert.False(PortalAppShellComposition.IsOverflowAppSelected(all, "a"));
        // F matches f ignoring case, an unknown id falls back to the first app, and with no apps
        // and a null id the first utility is chosen.
        Assert.Equal("f", PortalAppShellComposition.ResolveSelectedApp(apps, utilities, "F")!.Id);
        Assert.Equal("a", PortalAppShellComposition.ResolveSelectedApp(apps, utilities, "missing")!.Id);
        Assert.Equal("help", PortalAppShellComposition.ResolveSelectedApp([], utilities, null)!.Id);

        // Rail sections come labelled Applications then Utilities; with no apps only the utilities
        // section is built, and with neither there is no rail at all.
        var sections = PortalAppShellComposition.BuildAppRailSections(apps, utilities);
        Assert.Equal(["Applications", "Utilities"], sections.Select(section => section.AriaLabel));
        Assert.Single(PortalAppShellComposition.BuildAppRailSections([], utilities));
        Assert.False(PortalAppShellComposition.HasAppRail([], []));
        // A context header needs both a context model and a true second argument; a null model
        // gives false even when the flag is true.
        Assert.True(PortalAppShellComposition.HasContextHeader(new PortalShellContextModel(), true));
        Assert.False(PortalAppShellComposition.HasContextHeader(new PortalShellContextModel(), false));
        Assert.False(PortalAppShellComposition.HasContextHeader(null, true));
    }

    [Fact]
    public void FiveAppsFitTheBottomBarWithoutOverflow()
    {
        // Five entries all fit the bottom bar, while seven leave only four slots, so the limit
        // depends on whether anything overflows; e's badge then counts for nothing.
        PortalShellAppModel[] apps = [App("a"), App("b"), App("c"), App("d"), App("e", 4)];

        Assert.Equal(5, PortalAppShellComposition.ResolveBottomBarApps(apps).Count);
        Assert.Empty(PortalAppShellComposition.ResolveOverflowApps(apps));
        Assert.Equal(0, PortalAppShellComposition.ResolveOverflowBadgeCount(apps));
    }

    [Fact]
    public void LauncherRulesKeepSafeDistinctApplicationsGroupedInFirstSeenOrder()
    {
        // The list mixes entries the launcher must drop: a javascript: href, a protocol-relative
        // //host href, a blank id, and CRM, which repeats crm when ids are compared ignoring case.
        PortalShellApplicationModel[] applications =
        [
            Application("crm", "/crm", "Sales"),
            Application("docs", "https://docs.example.test", "Knowledge"),
            Application("evil", "javascript:alert(1)"),
            Application("other-host", "//elsewhere.test"),
            Application(" ", "/blank"),
            Application("CRM", "/crm-again", "Sales"),
            Application("billing", "/billing", "sales"),
            new() { Id = "wiki", Label = "Wiki", Href = "/wiki", GroupLabel = "Knowledge", AppearanceKey = " teal " }
        ];

        // Survivors keep input order, and the first crm wins over the later CRM.
        Assert.Equal(["crm", "docs", "billing", "wiki"],
            PortalAppShellComposition.ResolveLaunchableApplications(applications).Select(application => application.Id));
        // Groups follow the order their first member was seen, and labels match ignoring case, so
        // billing in sales joins the Sales group under its first-seen spelling.
        var groups = PortalAppShellComposition.BuildApplicationLauncherGroups(applications);
        Assert.Equal(["Sales", "Knowledge"], groups.Select(group => group.Label));
        Assert.Equal(["crm", "billing"], groups[0].Applications.Select(application => application.Id));
        // The current application is looked up ignoring case among launchable entries only, so the
        // dropped evil entry gives null.
        Assert.Equal("docs", PortalAppShellComposition.ResolveCurrentApplication(applications, "DOCS")!.Id);
        Assert.Null(PortalAppShellComposition.ResolveCurrentApplication(applications, "evil"));
        // The appearance key is trimmed, teal from ' teal ', and an application without one falls
        // back to its id, crm.
        Assert.Equal("teal", PortalAppShellComposition.ResolveCurrentApplicationAppearanceKey(applications, "wiki"));
        Assert.Equal("crm", PortalAppShellComposition.ResolveCurrentApplicationAppearanceKey(applications, "crm"));
        // The launcher needs a current id and at least two launchable applications; crm with evil
        // leaves only crm once evil is dropped.
        Assert.True(PortalAppShellComposition.HasApplicationLauncher(applications, "crm"));
        Assert.False(PortalAppShellComposition.HasApplicationLauncher(applications, null));
        Assert.False(PortalAppShellComposition.HasApplicationLauncher([applications[0], applications[2]], "crm"));
    }

    [Fact]
    public void ActiveNavigationLinkPrefersExactThenLongestPrefix()
    {
        PortalShellNavLinkModel Link(string id, string href) => new() { Id = id, Href = href };
        // Links come both from a section's flat list and from its trees, so the search has to
        // cover both.
        PortalShellNavGroupModel[] groups =
        [
            new()
            {
                Sections =
                [
                    new()
                    {
                        Links = [Link("home", "/"), Link("orders", "/orders"), Link("blank", " ")],
                        Trees = [new() { Links = [Link("open", "/orders/open"), Link("report", "/orders/open/report?x=1")] }]
                    }
                ]
            }
        ];

        // Gives the chosen link's id, or null when no link matches.
        string? Active(string path) => PortalAppShellComposition.ResolveActiveNavigationLink(groups, path)?.Id;
        // The path's fragment and the link's query are left out of the comparison, so report
        // matches exactly and wins over its prefix open.
        Assert.Equal("report", Active("/orders/open/report#top"));
        // Case and the path's query are ignored; /Orders/Open/42 has no exact link, so the longest
        // prefix, /orders/open, beats /orders and /.
        Assert.Equal("open", Active("/Orders/Open/42?tab=1"));
        // An exact match on /orders wins although / is also a prefix of it.
        Assert.Equal("orders", Active("/orders"));
        Assert.Equal("home", Active("/"));
        // Nothing matches /customers, so the root link does not act as a prefix of every path.
        Assert.Null(Active("/customers"));
    }
}
