namespace Core.Portal.Chrome.Models;

public sealed class PortalLegalFooterModel
{
    /// <summary>
    /// Accessible name for the legal/version navigation landmark.
    /// </summary>
    public string Label { get; init; } = "Legal and version information";

    /// <summary>
    /// Optional protected policy links. Empty or incomplete links are omitted.
    /// </summary>
    public IReadOnlyList<PortalLegalLinkModel> Links { get; init; } = Array.Empty<PortalLegalLinkModel>();

    /// <summary>
    /// Visual separator between inline footer metadata items.
    /// </summary>
    public string Separator { get; init; } = "•";

    /// <summary>
    /// Optional copyright notice, usually including the copyright symbol and year.
    /// </summary>
    public string? CopyrightText { get; init; }

    /// <summary>
    /// Optional public application version, such as v0.3.0.
    /// </summary>
    public string? VersionText { get; init; }

    /// <summary>
    /// Drops links with blank text or href. A new array is built on every read.
    /// </summary>
    public IReadOnlyList<PortalLegalLinkModel> VisibleLinks =>
        Links
            .Where(link => link.HasContent)
            .ToArray();

    /// <summary>
    /// Renderable footer items in visual order: protected links, then
    /// copyright, then version.
    /// </summary>
    public IReadOnlyList<PortalLegalFooterItemModel> Items
    {
        get
        {
            var items = VisibleLinks
                .Select(link => new PortalLegalFooterItemModel
                {
                    Text = link.Text.Trim(),
                    Href = link.Href.Trim(),
                    AriaLabel = string.IsNullOrWhiteSpace(link.AriaLabel)
                        ? null
                        : link.AriaLabel.Trim(),
                    OpenInNewTab = link.OpenInNewTab
                })
                .ToList();

            if (HasCopyright)
            {
                items.Add(new PortalLegalFooterItemModel
                {
                    Text = CopyrightText!.Trim()
                });
            }

            if (HasVersion)
            {
                items.Add(new PortalLegalFooterItemModel
                {
                    Text = VersionText!.Trim()
                });
            }

            return items;
        }
    }

    public bool HasCopyright => !string.IsNullOrWhiteSpace(CopyrightText);

    public bool HasVersion => !string.IsNullOrWhiteSpace(VersionText);

    public bool HasContent => Items.Count > 0;
}

public sealed class PortalLegalFooterItemModel
{
    /// <summary>
    /// Business-facing text displayed to the user.
    /// Do not include URLs here.
    /// </summary>
    public string Text { get; init; } = string.Empty;

    /// <summary>
    /// Destination URL for policy and legal links.
    /// Leave empty for passive security and product reassurance text.
    /// </summary>
    public string? Href { get; init; }

    /// <summary>
    /// Optional accessible label override.
    /// When omitted, the visible text is used.
    /// </summary>
    public string? AriaLabel { get; init; }

    /// <summary>
    /// Opens the target in a new tab or window.
    /// Use sparingly for public policy links only.
    /// </summary>
    public bool OpenInNewTab { get; init; }

    /// <summary>
    /// A whitespace-only Href counts as no link.
    /// </summary>
    public bool IsLink => !string.IsNullOrWhiteSpace(Href);
}

public sealed class PortalLegalLinkModel
{
    public string Text { get; init; } = string.Empty;

    public string Href { get; init; } = string.Empty;

    public string? AriaLabel { get; init; }

    public bool OpenInNewTab { get; init; }

    /// <summary>
    /// Both Text and Href must be non-blank. AriaLabel and OpenInNewTab do not affect this.
    /// </summary>
    public bool HasContent =>
        !string.IsNullOrWhiteSpace(Text) &&
        !string.IsNullOrWhiteSpace(Href);
}
