namespace Core.Portal.Chrome.Models;

/// <summary>
/// Header settings for the signed-in app shell. Every list and string has a non-null default, so a
/// bare instance still has empty links, a "/" brand target and search turned on.
/// </summary>
public sealed class PortalChromeAppHeaderModel
{
    public string ProductTitle { get; init; } = "";

    /// <summary>Small caption under product title (e.g. "Shell", "Identity").</summary>
    public string? Subtitle { get; init; }

    public string BrandHref { get; init; } = "/";

    /// <summary>Primary navigation — flat list, no category grouping.</summary>
    public IReadOnlyList<PortalChromeNavLink> PrimaryLinks { get; init; } = Array.Empty<PortalChromeNavLink>();

    /// <summary>Secondary / advanced links (e.g. DEV tenants, roles).</summary>
    public IReadOnlyList<PortalChromeNavLink> DeveloperLinks { get; init; } = Array.Empty<PortalChromeNavLink>();

    /// <summary>
    /// Defaults to false, unlike ShowSearch. DeveloperLinks keeps its own contents whatever this
    /// flag says.
    /// </summary>
    public bool ShowDeveloperMenu { get; init; }

    public bool ShowSearch { get; init; } = true;

    public string SearchFormAction { get; init; } = "/";

    public string SearchPlaceholder { get; init; } = "Search…";

    /// <summary>Query string key for the global search box (default <c>q</c>).</summary>
    public string SearchQueryParameterName { get; init; } = "q";

    /// <summary>
    /// Defaults to a signed-out tray with the default login and logout paths, so it is never null
    /// unless an initializer sets it to null.
    /// </summary>
    public PortalChromeUserTrayModel UserTray { get; init; } = new();
}

public sealed class PortalChromeUserTrayModel
{
    public bool IsAuthenticated { get; init; }

    public string? DisplayName { get; init; }

    public string LoginPath { get; init; } = "/Account/Login";

    public string LogoutPath { get; init; } = "/Account/Logout";

    public string? LoginReturnUrl { get; init; }
}
