using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Portal.Chrome.Components;

/// <summary>
/// Shared centered shell for branded sign-in, account, device, and completion screens.
/// </summary>
public class PortalAuthShell : ComponentBase
{
    /// <summary>
    /// Gets or sets optional additional CSS classes for the shell.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets an optional full-logo image source for the editorial hero.
    /// </summary>
    [Parameter]
    public string? HeroLogoSrc { get; set; }

    /// <summary>
    /// Gets or sets the alternate text used for both logo treatments.
    /// </summary>
    [Parameter]
    public string LogoAlt { get; set; } = "Portal";

    /// <summary>
    /// Gets or sets an optional compact or mobile logo image source for the card.
    /// </summary>
    [Parameter]
    public string? CardLogoSrc { get; set; }

    /// <summary>
    /// Gets or sets the hero heading.
    /// </summary>
    [Parameter, EditorRequired]
    public string HeroTitle { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets optional hero supporting text.
    /// </summary>
    [Parameter]
    public string? HeroBody { get; set; }

    /// <summary>
    /// Gets or sets the action/body content rendered in the card.
    /// </summary>
    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; } = default!;

    /// <summary>
    /// A blank or whitespace-only Class yields just the base class, with no trailing space. Any
    /// other value is appended verbatim, without trimming.
    /// </summary>
    private string RootCssClass =>
        string.IsNullOrWhiteSpace(Class)
            ? "core-auth-shell"
            : $"core-auth-shell {Class}";

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence numbers are fixed literals tied to source position. Blazor's diff matches
        // frames by them, so keep each one unique and stable rather than computed.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", RootCssClass);
        __builder.OpenElement(2, "section");
        __builder.AddAttribute(3, "class", "core-auth-hero");
        // The hero image is omitted entirely when no source is given, so no img with an empty src
        // is emitted.
        if (!string.IsNullOrWhiteSpace(HeroLogoSrc))
        {
            __builder.OpenElement(4, "img");
            __builder.AddAttribute(5, "class", "core-auth-hero-logo");
            __builder.AddAttribute(6, "src", HeroLogoSrc);
            __builder.AddAttribute(7, "alt", LogoAlt);
            __builder.CloseElement();
        }
        __builder.OpenElement(8, "h1");
        __builder.AddContent(9, HeroTitle);
        __builder.CloseElement();
        if (!string.IsNullOrWhiteSpace(HeroBody))
        {
            __builder.OpenElement(10, "p");
            __builder.AddContent(11, HeroBody);
            __builder.CloseElement();
        }
        __builder.CloseElement();

        // This whitespace text node sits between the hero and card sections as a sibling inside
        // the root div.
        __builder.AddMarkupContent(12, "\n\n    ");
        __builder.OpenElement(13, "section");
        __builder.AddAttribute(14, "class", "core-auth-card");
        // The card logo is independent of the hero logo. Both, one or neither may render, and both
        // share LogoAlt.
        if (!string.IsNullOrWhiteSpace(CardLogoSrc))
        {
            __builder.OpenElement(15, "img");
            __builder.AddAttribute(16, "class", "core-auth-card-logo");
            __builder.AddAttribute(17, "src", CardLogoSrc);
            __builder.AddAttribute(18, "alt", LogoAlt);
            __builder.CloseElement();
        }
        __builder.AddContent(19, ChildContent);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
