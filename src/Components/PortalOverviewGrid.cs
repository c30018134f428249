using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Portal.Chrome.Components;

/// <summary>
/// Layout primitive for grouped portal metric cards and KPI cards.
/// </summary>
public class PortalOverviewGrid : ComponentBase
{
    /// <summary>
    /// Gets or sets the accessible label for the grid.
    /// </summary>
    [Parameter]
    public string? AriaLabel { get; set; }

    /// <summary>
    /// Gets or sets additional CSS classes.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets the grid contents.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Gets or sets additional HTML attributes applied to the section element.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// A blank Class yields only the base class. Other values are appended untrimmed.
    /// </summary>
    private string CssClass =>
        string.IsNullOrWhiteSpace(Class)
            ? "portal-overview-grid"
            : $"portal-overview-grid {Class}";

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        __builder.AddAttribute(1, "class", CssClass);
        // A null AriaLabel omits the attribute entirely, but a whitespace-only value is still
        // emitted as given.
        __builder.AddAttribute(2, "aria-label", AriaLabel);
        // Coming after class and aria-label, a caller-supplied attribute of either name overrides
        // them.
        __builder.AddMultipleAttributes(3, AdditionalAttributes);
        // A null ChildContent adds nothing, leaving an empty section.
        __builder.AddContent(4, ChildContent);
        __builder.CloseElement();
    }
}
