/*
 * Renders a KPI summary as an article with three parts: a header, a body and an optional footer
 * link to details. The header holds optional leading content, an eyebrow, the title, a description
 * and actions. The body holds a progress ring with its value, label and caption, plus an optional
 * definition list of metrics. The ring offset, the visible progress text and the normalized value
 * behind the accessible label each come from a PortalKpiSummaryProgress helper fed the same raw
 * ProgressValue. Nothing is stored between renders; every derived value is recomputed from the
 * current parameters.
 */
using Core.Portal.Chrome.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Portal.Chrome.Components;

/// <summary>
/// Renders an immutable business outcome summary with its supporting metrics and optional progress context.
/// </summary>
public class PortalKpiSummaryCard : ComponentBase
{
    /// <summary>
    /// Gets or sets the outcome title.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets optional scope context rendered above the title.
    /// </summary>
    [Parameter]
    public string? Eyebrow { get; set; }

    /// <summary>
    /// Gets or sets optional explanatory copy rendered beneath the title.
    /// </summary>
    [Parameter]
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets an optional 0-100 progress value.
    /// </summary>
    [Parameter]
    public double? ProgressValue { get; set; }

    /// <summary>
    /// Gets or sets the progress indicator label.
    /// </summary>
    [Parameter]
    public string ProgressLabel { get; set; } = "Progress";

    /// <summary>
    /// Gets or sets optional caption/unit text displayed beside the progress value.
    /// </summary>
    [Parameter]
    public string? ProgressCaption { get; set; }

    /// <summary>
    /// Gets or sets supporting metrics shown beside or beneath the progress indicator.
    /// </summary>
    [Parameter]
    public IReadOnlyList<PortalKpiSummaryMetricModel> Metrics { get; set; } = Array.Empty<PortalKpiSummaryMetricModel>();

    /// <summary>
    /// Gets or sets an optional app-relative details destination.
    /// </summary>
    [Parameter]
    public string? DetailsHref { get; set; }

    /// <summary>
    /// Gets or sets the details destination label.
    /// </summary>
    [Parameter]
    public string DetailsLabel { get; set; } = "View details";

    /// <summary>
    /// Gets or sets optional content rendered in the card header, normally an icon.
    /// </summary>
    [Parameter]
    public RenderFragment? LeadingContent { get; set; }

    /// <summary>
    /// Gets or sets optional action content rendered in the card header.
    /// </summary>
    [Parameter]
    public RenderFragment? Actions { get; set; }

    /// <summary>
    /// Gets or sets an optional accessible label for the complete KPI summary.
    /// </summary>
    [Parameter]
    public string? AriaLabel { get; set; }

    /// <summary>
    /// Gets or sets additional CSS classes.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets additional HTML attributes applied to the root article.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// Each of these three members passes the raw ProgressValue to its own PortalKpiSummaryProgress
    /// helper rather than building on another member, and each is recomputed on every access.
    /// </summary>
    private double? NormalizedProgress => PortalKpiSummaryProgress.Normalize(ProgressValue);
    private string ProgressDisplay => PortalKpiSummaryProgress.Format(ProgressValue);
    private string ProgressOffset => PortalKpiSummaryProgress.Offset(ProgressValue);

    /// <summary>
    /// When a normalized value exists it is printed with the "0" format, which rounds to a whole
    /// number, so with the default label a normalized 72.6 gives "Progress: 73 out of 100"; when it
    /// is null the text ends in "unavailable" instead.
    /// </summary>
    private string ProgressAriaLabel =>
        NormalizedProgress is { } value ? $"{ProgressLabel}: {value:0} out of 100" : $"{ProgressLabel}: unavailable";

    /// <summary>
    /// A blank or whitespace AriaLabel falls back to Title, which may itself be empty, so the
    /// article's label tracks the visible title by default.
    /// </summary>
    private string ResolvedAriaLabel =>
        !string.IsNullOrWhiteSpace(AriaLabel) ? AriaLabel : Title;

    /// <summary>
    /// Custom classes are appended after the base class with a single space, and a whitespace-only
    /// Class is dropped rather than leaving a trailing space.
    /// </summary>
    private string CssClass =>
        string.IsNullOrWhiteSpace(Class)
            ? "portal-kpi-summary-card"
            : $"portal-kpi-summary-card {Class}";

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence numbers are fixed literals tied to source position, which Blazor's diffing uses
        // to match frames between renders, so keep each one unique and literal; their reuse inside
        // the metric loop is expected.
        __builder.OpenElement(0, "article");
        __builder.AddAttribute(1, "class", CssClass);
        __builder.AddAttribute(2, "aria-label", ResolvedAriaLabel);
        // Splatted attributes come after class and aria-label, and Blazor lets later attributes
        // win, so an aria-label passed by the caller (which does not match the AriaLabel
        // parameter) replaces the computed one.
        __builder.AddMultipleAttributes(3, AdditionalAttributes);
        __builder.OpenElement(4, "header");
        __builder.AddAttribute(5, "class", "portal-kpi-summary-header");
        // Leading content and actions are checked for null, not emptiness, so a fragment that
        // renders nothing still produces its wrapper span.
        if (LeadingContent is not null)
        {
            __builder.OpenElement(6, "span");
            __builder.AddAttribute(7, "class", "portal-kpi-summary-leading");
            __builder.AddContent(8, LeadingContent);
            __builder.CloseElement();
        }
        __builder.OpenElement(9, "span");
        __builder.AddAttribute(10, "class", "portal-kpi-summary-identity");
        // Eyebrow and Description render only with non-whitespace text, while Title is always
        // emitted, even when empty, so the header keeps its strong element.
        if (!string.IsNullOrWhiteSpace(Eyebrow))
        {
            __builder.OpenElement(11, "span");
            __builder.AddAttribute(12, "class", "portal-kpi-summary-eyebrow");
            __builder.AddContent(13, Eyebrow);
            __builder.CloseElement();
        }
        __builder.OpenElement(14, "strong");
        __builder.AddAttribute(15, "class", "portal-kpi-summary-title");
        __builder.AddContent(16, Title);
        __builder.CloseElement();
        if (!string.IsNullOrWhiteSpace(Description))
        {
            __builder.OpenElement(17, "span");
            __builder.AddAttribute(18, "class", "portal-kpi-summary-description");
            __builder.AddContent(19, Description);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        if (Actions is not null)
        {
            __builder.OpenElement(20, "span");
            __builder.AddAttribute(21, "class", "portal-kpi-summary-actions");
            __builder.AddContent(22, Actions);
            __builder.CloseElement();
        }
        __builder.CloseElement();

        __builder.AddMarkupContent(23, "\n\n    ");
        __builder.OpenElement(24, "div");
        __builder.AddAttribute(25, "class", "portal-kpi-summary-body");
        __builder.OpenElement(26, "div");
        __builder.AddAttribute(27, "class", "portal-kpi-summary-progress");
        // The spoken label sits on the progress container because the SVG inside is aria-hidden,
        // so screen readers get ProgressAriaLabel instead of the ring.
        __builder.AddAttribute(28, "aria-label", ProgressAriaLabel);
        __builder.OpenElement(29, "svg");
        __builder.AddAttribute(30, "class", "portal-kpi-summary-ring");
        __builder.AddAttribute(31, "viewBox", "0 0 44 44");
        __builder.AddAttribute(32, "aria-hidden", "true");
        // The track circle never changes, so it is emitted as one static markup block; both
        // circles share centre 22,22 and radius 18 in the 44-unit viewBox, so they overlap
        // exactly.
        __builder.AddMarkupContent(33, "<circle class=\"portal-kpi-summary-ring-track\" cx=\"22\" cy=\"22\" r=\"18\" pathLength=\"100\"></circle>\n                ");
        __builder.OpenElement(34, "circle");
        __builder.AddAttribute(35, "class", "portal-kpi-summary-ring-value");
        __builder.AddAttribute(36, "cx", "22");
        __builder.AddAttribute(37, "cy", "22");
        __builder.AddAttribute(38, "r", "18");
        // A pathLength of 100 makes the browser measure this outline as 100 units whatever its
        // real circumference, so a dash offset in those units reads directly as a share of the
        // ring.
        __builder.AddAttribute(39, "pathLength", "100");
        // The offset is exposed as a CSS custom property for the stylesheet to use, and the
        // helper's string is concatenated as returned, with no unit added here.
        __builder.AddAttribute(40, "style", "--portal-kpi-offset:" + ProgressOffset);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(41, "\n            ");
        __builder.OpenElement(42, "span");
        __builder.AddAttribute(43, "class", "portal-kpi-summary-progress-value");
        // The visible number comes from PortalKpiSummaryProgress.Format on the raw value,
        // separately from the normalized value used in the accessible label.
        __builder.AddContent(44, ProgressDisplay);
        __builder.CloseElement();
        __builder.AddMarkupContent(45, "\n            ");
        __builder.OpenElement(46, "span");
        __builder.AddAttribute(47, "class", "portal-kpi-summary-progress-label");
        __builder.AddContent(48, ProgressLabel);
        __builder.CloseElement();
        if (!string.IsNullOrWhiteSpace(ProgressCaption))
        {
            __builder.OpenElement(49, "span");
            __builder.AddAttribute(50, "class", "portal-kpi-summary-progress-caption");
            __builder.AddContent(51, ProgressCaption);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        // With no metrics the definition list is left out entirely, so no empty dl is rendered;
        // otherwise each metric becomes a div grouping one dt and one dd.
        if (Metrics.Count > 0)
        {
            __builder.OpenElement(52, "dl");
            __builder.AddAttribute(53, "class", "portal-kpi-summary-metrics");
            foreach (var metric in Metrics)
            {
                __builder.OpenElement(54, "div");
                __builder.AddAttribute(55, "class", "portal-kpi-summary-metric");
                __builder.OpenElement(56, "dt");
                __builder.AddContent(57, metric.Label);
                __builder.CloseElement();
                __builder.AddMarkupContent(58, "\n                        ");
                __builder.OpenElement(59, "dd");
                // A non-blank Href wraps the metric value in a link, otherwise the value is plain
                // text; the dd is emitted in both cases.
                if (!string.IsNullOrWhiteSpace(metric.Href))
                {
                    __builder.OpenElement(60, "a");
                    __builder.AddAttribute(61, "href", metric.Href);
                    __builder.AddContent(62, metric.Value);
                    __builder.CloseElement();
                }
                else
                {
                    __builder.AddContent(63, metric.Value);
                }
                __builder.CloseElement();
                // The optional caption span sits inside the metric's div after the dd, not within
                // the dt or dd.
                if (!string.IsNullOrWhiteSpace(metric.Caption))
                {
                    __builder.OpenElement(64, "span");
                    __builder.AddContent(65, metric.Caption);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
        // The footer appears only with a non-blank DetailsHref; DetailsLabel on its own never
        // produces a link.
        if (!string.IsNullOrWhiteSpace(DetailsHref))
        {
            __builder.OpenElement(66, "footer");
            __builder.AddAttribute(67, "class", "portal-kpi-summary-footer");
            __builder.OpenElement(68, "a");
            __builder.AddAttribute(69, "href", DetailsHref);
            __builder.AddContent(70, DetailsLabel);
            __builder.AddMarkupContent(71, "\n                ");
            // The arrow is a Material Symbols glyph marked aria-hidden, so the link's accessible
            // name is just DetailsLabel.
            __builder.AddMarkupContent(72, "<span class=\"material-symbols-outlined\" aria-hidden=\"true\">arrow_forward</span>");
            __builder.CloseElement();
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
