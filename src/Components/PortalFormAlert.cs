using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Portal.Chrome.Components;

/// <summary>
/// Shared inline alert styling for validation and form state messages.
/// </summary>
public class PortalFormAlert : ComponentBase
{
    /// <summary>
    /// Gets or sets the message text. The alert is not rendered when this is blank.
    /// </summary>
    [Parameter]
    public string? Message { get; set; }

    /// <summary>
    /// Gets or sets the alert variant. Supported values are <c>danger</c>, <c>success</c>, <c>warning</c>, and <c>info</c>.
    /// </summary>
    [Parameter]
    public string Variant { get; set; } = "info";

    /// <summary>
    /// Gets or sets whether the alert is part of a form and receives form-control spacing.
    /// </summary>
    [Parameter]
    public bool AboveForm { get; set; }

    /// <summary>
    /// Gets or sets additional CSS classes.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Danger and warning, including the aliases "error" and "caution", get role "alert" so they
    /// are announced immediately. Every other variant is a polite "status".
    /// </summary>
    private string Role =>
        NormalizeVariant(Variant) is "danger" or "warning" ? "alert" : "status";

    private string CssClass
    {
        get
        {
            var classes = new List<string>
            {
                "core-alert",
                $"core-alert-{NormalizeVariant(Variant)}"
            };

            if (AboveForm)
            {
                classes.Add("core-alert-above-form");
            }

            if (!string.IsNullOrWhiteSpace(Class))
            {
                // Caller classes come last and are appended verbatim.
                classes.Add(Class);
            }

            return string.Join(" ", classes);
        }
    }

    /// <summary>
    /// Input is trimmed and lower-cased before matching, so " Error " maps to danger. Null, blank
    /// or unrecognised values fall back to info, and "neutral" and "secondary" both map to neutral.
    /// </summary>
    private static string NormalizeVariant(string? variant) =>
        variant?.Trim().ToLowerInvariant() switch
        {
            "danger" or "error" => "danger",
            "success" => "success",
            "warning" or "caution" => "warning",
            "neutral" or "secondary" => "neutral",
            _ => "info"
        };

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // A blank message renders nothing at all, rather than an empty live region.
        if (!string.IsNullOrWhiteSpace(Message))
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", CssClass);
            __builder.AddAttribute(2, "role", Role);
            __builder.AddContent(3, Message);
            __builder.CloseElement();
        }
    }
}
