using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Portal.Chrome.Components;

/// <summary>
/// Shared portal brand link/mark/wordmark used by builder shells and Core.Identity account pages.
/// </summary>
public class PortalBrandLockup : ComponentBase
{
    /// <summary>
    /// Gets or sets the wordmark text. Defaults to <see cref="Label"/> for compatibility.
    /// </summary>
    [Parameter]
    public string? MarkText { get; set; }

    /// <summary>
    /// Gets or sets an optional square brand logo asset. When set, it replaces the monogram mark.
    /// </summary>
    [Parameter]
    public string? MarkImageSrc { get; set; }

    /// <summary>
    /// Gets or sets a horizontal logo asset that already contains the text mark and wordmark.
    /// </summary>
    [Parameter]
    public bool UseFullLogo { get; set; }

    /// <summary>
    /// Gets or sets an optional brand wordmark prefix rendered in bold before an accessible separator.
    /// </summary>
    [Parameter]
    public string? WordmarkPrefix { get; set; }

    /// <summary>
    /// Gets or sets an optional wordmark suffix rendered after <see cref="WordmarkPrefix"/> with no adjacent whitespace.
    /// </summary>
    [Parameter]
    public string? WordmarkSuffix { get; set; }

    /// <summary>
    /// Gets or sets the accessible separator between <see cref="WordmarkPrefix"/> and <see cref="WordmarkSuffix"/>.
    /// </summary>
    [Parameter]
    public string WordmarkSeparator { get; set; } = " ";

    /// <summary>
    /// Gets or sets the default text-mark content. Ignored when <see cref="MarkImageSrc"/> is set.
    /// </summary>
    [Parameter]
    public string Label { get; set; } = "Portal";

    /// <summary>
    /// Gets or sets alternative text for the graphical mark image, when supplied.
    /// </summary>
    [Parameter]
    public string MarkImageAlt { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the anchor target. Defaults to the portal root for compatibility.
    /// </summary>
    [Parameter]
    public string Href { get; set; } = "/";

    /// <summary>
    /// Gets or sets the accessible home link name.
    /// </summary>
    [Parameter]
    public string AriaLabel { get; set; } = "Portal home";

    /// <summary>
    /// Gets or sets additional classes applied to the root anchor.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Classes are composed in a fixed order. For example, UseFullLogo with Class "top" gives
    /// "portal-brand-lockup portal-brand-lockup--full-logo top".
    /// </summary>
    private string CssClass =>
        "portal-brand-lockup" +
        (UseFullLogo ? " portal-brand-lockup--full-logo" : string.Empty) +
        (string.IsNullOrWhiteSpace(Class) ? string.Empty : " " + Class);

    /// <summary>
    /// An explicit MarkText wins after trimming. Otherwise the monogram is the first character of
    /// the trimmed Label, upper-cased, so " portal " gives "P". A whitespace-only Label falls back
    /// to "P".
    /// </summary>
    private string EffectiveMarkText =>
        !string.IsNullOrWhiteSpace(MarkText)
            ? MarkText.Trim()
            : Label.Trim().Length > 0 ? Label.Trim()[0].ToString().ToUpperInvariant() : "P";

    /// <summary>
    /// Unlike the mark text, the Label fallback here is used untrimmed.
    /// </summary>
    private string EffectiveWordmarkPrefix =>
        !string.IsNullOrWhiteSpace(WordmarkPrefix) ? WordmarkPrefix.Trim() : Label;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "a");
        __builder.AddAttribute(1, "class", CssClass);
        __builder.AddAttribute(2, "href", Href);
        __builder.AddAttribute(3, "aria-label", AriaLabel);
        // Exactly one mark renders: the image when a source is set, otherwise the monogram.
        if (!string.IsNullOrWhiteSpace(MarkImageSrc))
        {
            __builder.OpenElement(4, "img");
            __builder.AddAttribute(5, "class", "portal-brand-mark-image");
            __builder.AddAttribute(6, "src", MarkImageSrc);
            __builder.AddAttribute(7, "alt", MarkImageAlt);
            __builder.CloseElement();
        }
        else
        {
            // The monogram is aria-hidden because the anchor's aria-label already names the link,
            // and a lone letter would be read out as noise.
            __builder.OpenElement(8, "span");
            __builder.AddAttribute(9, "class", "portal-brand-mark portal-mark");
            __builder.AddAttribute(10, "aria-hidden", "true");
            __builder.AddContent(11, EffectiveMarkText);
            __builder.CloseElement();
        }
        // A full-logo asset already contains the wordmark, so the text wordmark is suppressed to
        // avoid showing the name twice.
        if (!UseFullLogo)
        {
            __builder.OpenElement(12, "span");
            __builder.AddAttribute(13, "class", "portal-brand-wordmark");
            __builder.OpenElement(14, "strong");
            __builder.AddContent(15, EffectiveWordmarkPrefix);
            __builder.CloseElement();
            // The separator is emitted only together with a non-blank suffix, so a prefix alone
            // never ends in a dangling separator. The suffix itself is not trimmed.
            if (!string.IsNullOrWhiteSpace(WordmarkSuffix))
            {
                // Separator and suffix are bare text nodes right after the strong element, so the
                // only whitespace between prefix and suffix is whatever the separator holds.
                __builder.AddContent(16, WordmarkSeparator);
                __builder.AddContent(17, WordmarkSuffix);
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
