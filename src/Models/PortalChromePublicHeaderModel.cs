namespace Core.Portal.Chrome.Models;

public sealed class PortalChromePublicHeaderModel
{
    public string ProductTitle { get; init; } = "";

    /// <summary>Small caption under product title (e.g. "Agency (QA)").</summary>
    public string? Subtitle { get; init; }

    public IReadOnlyList<PortalChromeNavLink> NavLinks { get; init; } = Array.Empty<PortalChromeNavLink>();
}

/// <summary>
/// One link type is shared by the app header's primary and developer lists and the public header's
/// list.
/// </summary>
public sealed class PortalChromeNavLink
{
    /// <summary>
    /// Href and Text default to empty strings, never null.
    /// </summary>
    public string Href { get; init; } = "";

    public string Text { get; init; } = "";

    /// <summary>When true, the link opens in a new tab (e.g. external document).</summary>
    public bool OpenInNewTab { get; init; }
}
