/*
 * Pure static helpers that turn app and application lists, plus a selected id or current path,
 * into what a portal shell renders: a side rail split into primary and utility sections, a bottom
 * bar capped at five slots with the rest in an overflow, an application launcher grouped by label,
 * and the active navigation link. No state is kept; each method reads only its arguments. The
 * overflow helpers all derive from ResolveOverflowApps, and the launcher helpers all filter
 * through ResolveLaunchableApplications first. Id matching is case-insensitive throughout.
 */
using Core.Portal.Chrome.Models;

namespace Core.Portal.Chrome.Shell;

public static class PortalAppShellComposition
{
    /// <summary>
    /// Bar capacity; once apps exceed it, the bar shows only four apps (5 - 1), leaving one slot
    /// free.
    /// </summary>
    public const int BottomAppBarMaxSlots = 5;

    public static IReadOnlyList<PortalShellAppModel> CombineApps(
        IReadOnlyList<PortalShellAppModel> apps,
        IReadOnlyList<PortalShellAppModel> utilityApps)
    {
        return apps.Concat(utilityApps).ToArray();
    }

    public static bool HasAppRail(
        IReadOnlyList<PortalShellAppModel> apps,
        IReadOnlyList<PortalShellAppModel> utilityApps)
    {
        return apps.Count > 0 || utilityApps.Count > 0;
    }

    public static bool HasContextHeader(PortalShellContextModel? context, bool showContextHeader)
    {
        return showContextHeader && context is not null;
    }

    public static PortalShellAppModel? ResolveSelectedApp(
        IReadOnlyList<PortalShellAppModel> apps,
        IReadOnlyList<PortalShellAppModel> utilityApps,
        string? selectedAppId)
    {
        // A matching id in either list wins; otherwise the first primary app, then the first
        // utility app. The result is null only when both lists are empty.
        return CombineApps(apps, utilityApps)
            .FirstOrDefault(app => IsSelectedApp(app, selectedAppId))
            ?? apps.FirstOrDefault()
            ?? utilityApps.FirstOrDefault();
    }

    public static IReadOnlyList<PortalAppShellRailSection> BuildAppRailSections(
        IReadOnlyList<PortalShellAppModel> apps,
        IReadOnlyList<PortalShellAppModel> utilityApps)
    {
        var sections = new List<PortalAppShellRailSection>();

        // An empty list adds no section, so the result holds zero, one or two sections, with
        // primary always first.
        if (apps.Count > 0)
        {
            sections.Add(new PortalAppShellRailSection(
                "portal-app-rail-nav portal-app-rail-nav-primary",
                "Applications",
                apps));
        }

        if (utilityApps.Count > 0)
        {
            sections.Add(new PortalAppShellRailSection(
                "portal-app-rail-nav portal-app-rail-account",
                "Utilities",
                utilityApps));
        }

        return sections;
    }

    public static IReadOnlyList<PortalShellAppModel> ResolveBottomBarApps(
        IReadOnlyList<PortalShellAppModel> allApps)
    {
        // Example: 5 apps all stay on the bar; 7 apps put the first 4 here and the last 3 in
        // ResolveOverflowApps, so the two lists never overlap and together cover every app.
        if (allApps.Count > BottomAppBarMaxSlots)
        {
            return allApps.Take(BottomAppBarMaxSlots - 1).ToArray();
        }

        return allApps;
    }

    public static IReadOnlyList<PortalShellAppModel> ResolveOverflowApps(
        IReadOnlyList<PortalShellAppModel> allApps)
    {
        if (allApps.Count > BottomAppBarMaxSlots)
        {
            return allApps.Skip(BottomAppBarMaxSlots - 1).ToArray();
        }

        return Array.Empty<PortalShellAppModel>();
    }

    public static bool IsOverflowAppSelected(
        IReadOnlyList<PortalShellAppModel> allApps,
        string? selectedAppId)
    {
        return ResolveOverflowApps(allApps).Any(app => IsSelectedApp(app, selectedAppId));
    }

    public static int ResolveOverflowBadgeCount(IReadOnlyList<PortalShellAppModel> allApps)
    {
        // A null badge count adds nothing, and only overflowed apps are summed.
        return ResolveOverflowApps(allApps).Sum(app => app.BadgeCount ?? 0);
    }

    public static bool IsSelectedApp(PortalShellAppModel app, string? selectedAppId)
    {
        // A blank id never matches, even when selectedAppId is also blank.
        return !string.IsNullOrWhiteSpace(app.Id)
            && string.Equals(app.Id, selectedAppId, StringComparison.OrdinalIgnoreCase);
    }

    public static IReadOnlyList<PortalShellApplicationModel> ResolveLaunchableApplications(
        IReadOnlyList<PortalShellApplicationModel> applications)
    {
        // An entry needs a non-blank id, a non-blank label and an href accepted by
        // IsSafeApplicationHref. Among entries whose ids differ only in case, the first in input
        // order is kept.
        return applications
            .Where(application =>
                !string.IsNullOrWhiteSpace(application.Id)
                && !string.IsNullOrWhiteSpace(application.Label)
                && IsSafeApplicationHref(application.Href))
            .DistinctBy(application => application.Id, StringComparer.OrdinalIgnoreCase)
            .ToArray();
    }

    public static PortalShellApplicationModel? ResolveCurrentApplication(
        IReadOnlyList<PortalShellApplicationModel> applications,
        string? currentApplicationId)
    {
        // Only launchable entries are searched, so an id naming a filtered-out entry yields null,
        // as does a blank id.
        return ResolveLaunchableApplications(applications)
            .FirstOrDefault(application =>
                !string.IsNullOrWhiteSpace(currentApplicationId)
                && string.Equals(application.Id, currentApplicationId, StringComparison.OrdinalIgnoreCase));
    }

    public static string? ResolveApplicationAppearanceKey(PortalShellApplicationModel application)
    {
        if (!string.IsNullOrWhiteSpace(application.AppearanceKey))
        {
            return application.AppearanceKey.Trim();
        }

        // Id must be non-null here. ResolveCurrentApplicationAppearanceKey only passes launchable
        // entries, whose ids are non-blank.
        return application.Id.Trim();
    }

    public static string? ResolveCurrentApplicationAppearanceKey(
        IReadOnlyList<PortalShellApplicationModel> applications,
        string? currentApplicationId)
    {
        var application = ResolveCurrentApplication(applications, currentApplicationId);
        return application is null ? null : ResolveApplicationAppearanceKey(application);
    }

    public static bool HasApplicationLauncher(
        IReadOnlyList<PortalShellApplicationModel> applications,
        string? currentApplicationId)
    {
        var launchableApplications = ResolveLaunchableApplications(applications);
        // The launcher needs at least two launchable applications and a current one among them.
        // The list passed on is already filtered, and filtering it again leaves it unchanged.
        return launchableApplications.Count >= 2 &&
            ResolveCurrentApplication(launchableApplications, currentApplicationId) is not null;
    }

    public static IReadOnlyList<PortalApplicationLauncherGroup> BuildApplicationLauncherGroups(
        IReadOnlyList<PortalShellApplicationModel> applications)
    {
        var groups = new List<PortalApplicationLauncherGroup>();

        foreach (var application in ResolveLaunchableApplications(applications))
        {
            // Blank group labels fall into "Applications". Because labels compare
            // case-insensitively, "Tools" and "tools" share one group, named by whichever came
            // first.
            var label = string.IsNullOrWhiteSpace(application.GroupLabel)
                ? "Applications"
                : application.GroupLabel.Trim();
            var group = groups.FirstOrDefault(candidate =>
                string.Equals(candidate.Label, label, StringComparison.OrdinalIgnoreCase));
            if (group is null)
            {
                groups.Add(new PortalApplicationLauncherGroup(label, new[] { application }));
                continue;
            }

            var groupIndex = groups.IndexOf(group);
            // Records are immutable, so the stored group is replaced by a copy with the
            // application appended. Groups and their members keep first-seen order.
            groups[groupIndex] = group with
            {
                Applications = group.Applications.Concat(new[] { application }).ToArray()
            };
        }

        return groups;
    }

    public static bool IsCurrentApplication(
        PortalShellApplicationModel application,
        string? currentApplicationId)
    {
        return !string.IsNullOrWhiteSpace(application.Id)
            && !string.IsNullOrWhiteSpace(currentApplicationId)
            && string.Equals(application.Id, currentApplicationId, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Accepts site-relative paths like "/apps" but rejects protocol-relative "//host", which
    /// points at another host. Otherwise only absolute http or https URIs pass, so a blank or
    /// "javascript:" href fails.
    /// </summary>
    private static bool IsSafeApplicationHref(string? href)
    {
        var value = (href ?? string.Empty).Trim();
        if (value.StartsWith("/", StringComparison.Ordinal) && !value.StartsWith("//", StringComparison.Ordinal))
        {
            return true;
        }

        return Uri.TryCreate(value, UriKind.Absolute, out var uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    public static PortalShellNavLinkModel? ResolveActiveNavigationLink(
        IReadOnlyList<PortalShellNavGroupModel> groups,
        string? currentPath)
    {
        // Links come from each section's own list and from the links of its trees.
        var current = NormalizeNavigationPath(currentPath);
        return groups
            .SelectMany(group => group.Sections)
            .SelectMany(section => section.Links.Concat(section.Trees.SelectMany(tree => tree.Links)))
            .Select(link => new { Link = link, Path = NormalizeNavigationPath(link.Href) })
            .Where(candidate => !string.IsNullOrWhiteSpace(candidate.Path) || IsRootNavigationPath(candidate.Link.Href))
            .Where(candidate =>
                string.Equals(current, candidate.Path, StringComparison.OrdinalIgnoreCase)
                || current.StartsWith(candidate.Path + "/", StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(candidate => string.Equals(current, candidate.Path, StringComparison.OrdinalIgnoreCase))
            .ThenByDescending(candidate => candidate.Path.Length)
            .Select(candidate => candidate.Link)
            .FirstOrDefault();
    }

    private static string NormalizeNavigationPath(string? value)
    {
        var normalized = (value ?? string.Empty).Trim();
        // Everything from the first '?' or '#' is cut before slashes are trimmed, so "/a/b/?x=1"
        // becomes "a/b".
        var query = normalized.IndexOfAny(['?', '#']);
        if (query >= 0)
        {
            normalized = normalized[..query];
        }

        return normalized.Trim('/').Trim();
    }

    private static bool IsRootNavigationPath(string? value)
    {
        return string.Equals((value ?? string.Empty).Trim(), "/", StringComparison.Ordinal);
    }
}

/// <summary>
/// One rail group as built by BuildAppRailSections, where both strings come from fixed literals.
/// </summary>
public sealed record PortalAppShellRailSection(
    string CssClass,
    string AriaLabel,
    IReadOnlyList<PortalShellAppModel> Apps);
