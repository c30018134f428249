/*
 * Renders the items of a PortalLegalFooterModel inside one labelled footer element, with a
 * separator between neighbouring items and each item shown as either a link or plain text.
 */
using Core.Portal.Chrome.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Core.Portal.Chrome.Components;

/// <summary>
/// Shared footer-only legal links for authentication surfaces.
/// </summary>
public class PortalLegalFooter : ComponentBase
{
    /// <summary>
    /// Gets or sets the installation-owned legal footer model.
    /// </summary>
    [Parameter, EditorRequired]
    public PortalLegalFooterModel Model { get; set; } = default!;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // When the model reports no content, no footer element is emitted at all.
        if (Model.HasContent)
        {
            __builder.OpenElement(0, "footer");
            __builder.AddAttribute(1, "class", "portal-auth-footer");
            __builder.AddAttribute(2, "aria-label", Model.Label);

            // Items are paired with their index so that a separator goes before every item except
            // the first: three items render as item, separator, item, separator, item. The
            // separators are aria-hidden, so assistive technology reads only the items.
            foreach (var pair in Model.Items.Select((value, index) => new { value, index }))
            {
                if (pair.index > 0)
                {
                    __builder.OpenElement(3, "span");
                    __builder.AddAttribute(4, "aria-hidden", "true");
                    __builder.AddContent(5, Model.Separator);
                    __builder.CloseElement();
                }

                if (pair.value.IsLink)
                {
                    __builder.OpenElement(6, "a");
                    __builder.AddAttribute(7, "href", pair.value.Href);
                    __builder.AddAttribute(8, "aria-label", pair.value.AriaLabel);
                    // A null value makes Blazor omit the attribute, so target and rel appear only
                    // on new-tab links; noopener stops the opened page from reaching back through
                    // window.opener.
                    __builder.AddAttribute(9, "target", pair.value.OpenInNewTab ? "_blank" : null);
                    __builder.AddAttribute(10, "rel", pair.value.OpenInNewTab ? "noopener" : null);
                    __builder.AddContent(11, pair.value.Text);
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(12, "span");
                    __builder.AddContent(13, pair.value.Text);
                    __builder.CloseElement();
                }
            }

            __builder.CloseElement();
        }
    }
}
