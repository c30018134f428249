using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Portal.Chrome.Components;

/// <summary>
/// Renders a portal metric card for primary actions, status summaries, and repository-backed KPIs.
/// </summary>
public class PortalMetricCard : ComponentBase
{
    /// <summary>
    /// Gets or sets the short factual label, such as a primary action, status name, or KPI label.
    /// </summary>
    [Parameter]
    public string Label { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the display value, such as Continue, 3 pending, or 12 items changed.
    /// </summary>
    [Parameter]
    public string Value { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets optional supporting text shown below the primary value.
    /// </summary>
    [Parameter]
    public string? Caption { get; set; }

    /// <summary>
    /// Gets or sets an optional leading Material Symbols glyph name.
    /// </summary>
    [Parameter]
    public string? Icon { get; set; }

    /// <summary>
    /// Gets or sets an optional trailing Material Symbols glyph name. Defaults to chevron_right for actionable cards.
    /// </summary>
    [Parameter]
    public string ActionIcon { get; set; } = "chevron_right";

    /// <summary>
    /// Gets or sets an optional explanatory tooltip label for the info icon.
    /// </summary>
    [Parameter]
    public string? InfoText { get; set; }

    /// <summary>
    /// Gets or sets an optional destination href. When supplied, the card renders as a navigable anchor.
    /// </summary>
    [Parameter]
    public string? Href { get; set; }

    /// <summary>
    /// Gets or sets the size variant. Defaults to default.
    /// </summary>
    [Parameter]
    public string Size { get; set; } = "default";

    /// <summary>
    /// Gets or sets the optional semantic tone. When omitted, the neutral baseline is used.
    /// </summary>
    [Parameter]
    public string Tone { get; set; } = "neutral";

    /// <summary>
    /// Gets or sets whether the trailing action glyph should be shown.
    /// </summary>
    [Parameter]
    public bool ShowActionIcon { get; set; } = true;

    /// <summary>
    /// Gets or sets an explicit accessible label. Defaults to "Label: Value".
    /// </summary>
    [Parameter]
    public string? AriaLabel { get; set; }

    /// <summary>
    /// Gets or sets additional CSS classes.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets additional HTML attributes applied to the root element.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// The default name joins label and value, so Label "Approvals" with Value "3 pending" gives
    /// "Approvals: 3 pending". On the anchor this name replaces the inner text for assistive tech.
    /// </summary>
    private string ResolvedAriaLabel =>
        !string.IsNullOrWhiteSpace(AriaLabel) ? AriaLabel : $"{Label}: {Value}";

    private string CssClass
    {
        get
        {
            var classes = new List<string>
            {
                "portal-metric-card",
                $"is-{Normalize(Size, "default")}",
                $"tone-{Normalize(Tone, "neutral")}"
            };

            // This uses the same Href test that picks anchor or article below, so "is-clickable"
            // always matches the element actually rendered.
            if (!string.IsNullOrWhiteSpace(Href))
            {
                classes.Add("is-clickable");
            }

            if (!string.IsNullOrWhiteSpace(Icon))
            {
                classes.Add("has-icon");
            }

            if (!string.IsNullOrWhiteSpace(InfoText))
            {
                classes.Add("has-info");
            }

            if (!string.IsNullOrWhiteSpace(Class))
            {
                classes.Add(Class);
            }

            return string.Join(" ", classes);
        }
    }

    /// <summary>
    /// Blank values take the fallback. Others are trimmed, lower-cased, and have spaces (only
    /// spaces) replaced with hyphens, so Size " Extra Large " becomes class "is-extra-large".
    /// </summary>
    private static string Normalize(string? value, string fallback) =>
        string.IsNullOrWhiteSpace(value)
            ? fallback
            : value.Trim().ToLowerInvariant().Replace(" ", "-", StringComparison.Ordinal);

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The two branches duplicate the card body with separate sequence ranges. Toggling Href
        // between blank and non-blank replaces the root element instead of patching it, and body
        // changes must be mirrored in both branches.
        if (!string.IsNullOrWhiteSpace(Href))
        {
            __builder.OpenElement(0, "a");
            __builder.AddAttribute(1, "class", CssClass);
            __builder.AddAttribute(2, "href", Href);
            __builder.AddAttribute(3, "aria-label", ResolvedAriaLabel);
            // Splatted attributes follow class and aria-label, so a caller's "class" or
            // "aria-label" overrides the computed values. The same applies in the article branch.
            __builder.AddMultipleAttributes(4, AdditionalAttributes);

            __builder.OpenElement(5, "span");
            __builder.AddAttribute(6, "class", "portal-metric-card-body");

            if (!string.IsNullOrWhiteSpace(Icon))
            {
                __builder.OpenElement(7, "span");
                __builder.AddAttribute(8, "class", "portal-metric-icon material-symbols-outlined");
                __builder.AddAttribute(9, "aria-hidden", "true");
                // The icon name is rendered as text because Material Symbols draws glyphs from
                // ligature names. It is aria-hidden so the name is not read aloud.
                __builder.AddContent(10, Icon);
                __builder.CloseElement();
            }

            __builder.OpenElement(11, "span");
            __builder.AddAttribute(12, "class", "portal-metric-content");

            __builder.OpenElement(13, "span");
            __builder.AddAttribute(14, "class", "portal-metric-label");
            __builder.AddContent(15, Label);
            __builder.CloseElement();

            __builder.AddMarkupContent(16, "\n                ");
            __builder.OpenElement(17, "strong");
            __builder.AddAttribute(18, "class", "portal-metric-value");
            __builder.AddContent(19, Value);
            __builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(Caption))
            {
                __builder.OpenElement(20, "span");
                __builder.AddAttribute(21, "class", "portal-metric-caption");
                __builder.AddContent(22, Caption);
                __builder.CloseElement();
            }

            __builder.CloseElement();

            __builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(InfoText))
            {
                __builder.OpenElement(23, "span");
                __builder.AddAttribute(24, "class", "portal-metric-info material-symbols-outlined");
                __builder.AddAttribute(25, "title", InfoText);
                __builder.AddAttribute(26, "aria-label", InfoText);
                // role "img" with an aria-label exposes the info icon as a named image rather than
                // reading the ligature word. The title supplies the hover tooltip.
                __builder.AddAttribute(27, "role", "img");
                __builder.AddContent(28, "info");
                __builder.CloseElement();
            }

            // The trailing action glyph exists only in the anchor branch, so ShowActionIcon and
            // ActionIcon have no effect on non-clickable cards.
            if (ShowActionIcon)
            {
                __builder.OpenElement(29, "span");
                __builder.AddAttribute(30, "class", "portal-metric-action material-symbols-outlined");
                __builder.AddAttribute(31, "aria-hidden", "true");
                __builder.AddContent(32, ActionIcon);
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }
        else
        {
            // The non-navigable card is an article and otherwise mirrors the anchor body, minus
            // the action glyph.
            __builder.OpenElement(33, "article");
            __builder.AddAttribute(34, "class", CssClass);
            __builder.AddAttribute(35, "aria-label", ResolvedAriaLabel);
            __builder.AddMultipleAttributes(36, AdditionalAttributes);

            __builder.OpenElement(37, "span");
            __builder.AddAttribute(38, "class", "portal-metric-card-body");

            if (!string.IsNullOrWhiteSpace(Icon))
            {
                __builder.OpenElement(39, "span");
                __builder.AddAttribute(40, "class", "portal-metric-icon material-symbols-outlined");
                __builder.AddAttribute(41, "aria-hidden", "true");
                __builder.AddContent(42, Icon);
                __builder.CloseElement();
            }

            __builder.OpenElement(43, "span");
            __builder.AddAttribute(44, "class", "portal-metric-content");

            __builder.OpenElement(45, "span");
            __builder.AddAttribute(46, "class", "portal-metric-label");
            __builder.AddContent(47, Label);
            __builder.CloseElement();

            __builder.AddMarkupContent(48, "\n                ");
            __builder.OpenElement(49, "strong");
            __builder.AddAttribute(50, "class", "portal-metric-value");
            __builder.AddContent(51, Value);
            __builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(Caption))
            {
                __builder.OpenElement(52, "span");
                __builder.AddAttribute(53, "class", "portal-metric-caption");
                __builder.AddContent(54, Caption);
                __builder.CloseElement();
            }

            __builder.CloseElement();

            __builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(InfoText))
            {
                __builder.OpenElement(55, "span");
                __builder.AddAttribute(56, "class", "portal-metric-info material-symbols-outlined");
                __builder.AddAttribute(57, "title", InfoText);
                __builder.AddAttribute(58, "aria-label", InfoText);
                __builder.AddAttribute(59, "role", "img");
                __builder.AddContent(60, "info");
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }
    }
}
