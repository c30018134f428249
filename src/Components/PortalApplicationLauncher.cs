/*
 * Renders a Blazor application switcher: a trigger button that, while open, adds a backdrop and a
 * panel listing the launchable applications in groups, each with a main link and a new-window
 * link. The panel's visibility and focus handling rest on three private fields. Click and key
 * handlers only flip these flags. OnAfterRenderAsync then acts on the focus flags once the
 * re-render has put the target element in the DOM. Every list the markup uses is derived again
 * from the parameters on each access, and nothing is cached between renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Portal.Chrome.Models;
using Core.Portal.Chrome.Shell;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Core.Portal.Chrome.Components;

public class PortalApplicationLauncher : ComponentBase
{
    /// <summary>
    /// Captured on each render of the trigger button, and used to send focus back to it after the
    /// panel closes.
    /// </summary>
    private ElementReference _trigger;
    /// <summary>
    /// Captured only on the link of the first switchable application, so it refers to an element
    /// only while the panel is open and such an application exists.
    /// </summary>
    private ElementReference _firstApplicationLink;
    private bool _open;
    /// <summary>
    /// Set by Toggle when it opens the panel. It is read and cleared in OnAfterRenderAsync, because
    /// the link it targets exists only after the open render.
    /// </summary>
    private bool _focusFirstApplication;
    /// <summary>
    /// Set by Close and cleared by CloseWithoutFocusRestore, so that only closes that keep the user
    /// on this page move focus back to the trigger.
    /// </summary>
    private bool _restoreTriggerFocus;

    [Parameter]
    public IReadOnlyList<PortalShellApplicationModel> Applications { get; set; } = Array.Empty<PortalShellApplicationModel>();

    [Parameter]
    public string? CurrentApplicationId { get; set; }

    [Parameter]
    public PortalShellBrandModel? ParentBrand { get; set; }

    [Parameter]
    public string AriaLabel { get; set; } = "Switch application";

    /// <summary>
    /// These properties are recomputed on every access. Groups and FirstSwitchable are therefore
    /// rebuilt many times in a single render, including once per IsFirstSwitchable call.
    /// </summary>
    private IReadOnlyList<PortalShellApplicationModel> LaunchableApplications =>
        PortalAppShellComposition.ResolveLaunchableApplications(Applications);

    private IReadOnlyList<PortalApplicationLauncherGroup> Groups =>
        PortalAppShellComposition.BuildApplicationLauncherGroups(LaunchableApplications);

    private bool ShowLauncher =>
        PortalAppShellComposition.HasApplicationLauncher(LaunchableApplications, CurrentApplicationId);

    /// <summary>
    /// The first application in group order that is not the current one, or null when every
    /// launchable application is current.
    /// </summary>
    private PortalShellApplicationModel? FirstSwitchable =>
        Groups.SelectMany(group => group.Applications).FirstOrDefault(application => !IsCurrent(application));

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // When the launcher is hidden, nothing is emitted, not even the trigger.
        if (!ShowLauncher)
        {
            return;
        }

        // Sequence numbers are fixed per source position, not per item, so repeated loop
        // iterations reuse the same numbers.
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "portal-application-launcher-trigger");
        builder.AddAttribute(3, "title", AriaLabel);
        builder.AddAttribute(4, "aria-label", AriaLabel);
        builder.AddAttribute(5, "aria-controls", "portal-application-launcher");
        builder.AddAttribute(6, "aria-expanded", _open ? "true" : "false");
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));
        builder.AddElementReferenceCapture(8, reference => _trigger = reference);
        builder.AddMarkupContent(9, "<span class=\"material-symbols-outlined\" aria-hidden=\"true\">keyboard_arrow_down</span>");
        builder.CloseElement();

        // Only the trigger is emitted while closed. The backdrop and panel below are added only
        // when _open is true.
        if (!_open)
        {
            return;
        }

        // A full-size button behind the panel. Clicking it closes the switcher and returns focus
        // to the trigger.
        builder.OpenElement(10, "button");
        builder.AddAttribute(11, "type", "button");
        builder.AddAttribute(12, "class", "portal-application-launcher-backdrop");
        builder.AddAttribute(13, "aria-label", "Close application switcher");
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        builder.CloseElement();

        builder.OpenElement(15, "section");
        builder.AddAttribute(16, "id", "portal-application-launcher");
        builder.AddAttribute(17, "class", "portal-application-launcher");
        builder.AddAttribute(18, "aria-label", AriaLabel);
        // Registered on the section, so an Escape pressed on any focused control inside the panel
        // reaches HandleKeyDown.
        builder.AddAttribute(19, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));

        builder.OpenElement(20, "header");
        builder.AddAttribute(21, "class", "portal-application-launcher-header");
        builder.OpenElement(22, "div");
        builder.OpenElement(23, "p");
        // Falls back to "Applications" when there is no parent brand or its label is null.
        builder.AddContent(24, ParentBrand?.Label ?? "Applications");
        builder.CloseElement();
        builder.AddMarkupContent(25, "<h2>Switch application</h2>");
        builder.CloseElement();
        builder.OpenElement(26, "button");
        builder.AddAttribute(27, "type", "button");
        builder.AddAttribute(28, "class", "portal-application-launcher-close");
        builder.AddAttribute(29, "title", "Close");
        builder.AddAttribute(30, "aria-label", "Close application switcher");
        builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        builder.AddMarkupContent(32, "<span class=\"material-symbols-outlined\" aria-hidden=\"true\">close</span>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(33, "nav");
        builder.AddAttribute(34, "class", "portal-application-launcher-groups");
        builder.AddAttribute(35, "aria-label", AriaLabel);

        foreach (var group in Groups)
        {
            builder.OpenElement(36, "section");
            builder.AddAttribute(37, "class", "portal-application-launcher-group");
            builder.AddAttribute(38, "aria-labelledby", GroupHeadingId(group));
            builder.OpenElement(39, "h3");
            builder.AddAttribute(40, "id", GroupHeadingId(group));
            builder.AddContent(41, group.Label);
            builder.CloseElement();

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "portal-application-launcher-items");

            foreach (var application in group.Applications)
            {
                // The current application is drawn as a plain div with aria-current and a check
                // icon, not as a link. The continue skips the new-window link as well.
                if (IsCurrent(application))
                {
                    builder.OpenElement(44, "div");
                    builder.AddAttribute(45, "class", "portal-application-launcher-item is-current");
                    builder.AddAttribute(46, "data-application-id", application.Id);
                    builder.AddAttribute(47, "data-application-appearance", PortalAppShellComposition.ResolveApplicationAppearanceKey(application));
                    builder.AddAttribute(48, "aria-current", "page");
                    builder.AddContent(49, ApplicationMark(application));
                    builder.OpenElement(50, "span");
                    builder.AddAttribute(51, "class", "portal-application-launcher-copy");
                    builder.AddContent(52, ApplicationWordmark(application));
                    if (!string.IsNullOrWhiteSpace(application.Description))
                    {
                        builder.OpenElement(53, "small");
                        builder.AddContent(54, application.Description);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.AddMarkupContent(55, "<span class=\"material-symbols-outlined portal-application-current-check\" aria-hidden=\"true\">check</span>");
                    builder.CloseElement();
                    continue;
                }

                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "portal-application-launcher-item");
                builder.AddAttribute(58, "data-application-id", application.Id);
                builder.AddAttribute(59, "data-application-appearance", PortalAppShellComposition.ResolveApplicationAppearanceKey(application));

                // This branch matches the else branch except for the reference capture, which lets
                // OnAfterRenderAsync focus this link after opening.
                if (IsFirstSwitchable(application))
                {
                    builder.OpenElement(60, "a");
                    builder.AddAttribute(61, "href", application.Href);
                    builder.AddAttribute(62, "class", "portal-application-launcher-main-link");
                    builder.AddAttribute(63, "aria-label", ApplicationAriaLabel(application));
                    builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseWithoutFocusRestore));
                    builder.AddElementReferenceCapture(65, reference => _firstApplicationLink = reference);
                    builder.AddContent(66, ApplicationMark(application));
                    builder.OpenElement(67, "span");
                    builder.AddAttribute(68, "class", "portal-application-launcher-copy");
                    builder.AddContent(69, ApplicationWordmark(application));
                    if (!string.IsNullOrWhiteSpace(application.Description))
                    {
                        builder.OpenElement(70, "small");
                        builder.AddContent(71, application.Description);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(72, "a");
                    builder.AddAttribute(73, "href", application.Href);
                    builder.AddAttribute(74, "class", "portal-application-launcher-main-link");
                    builder.AddAttribute(75, "aria-label", ApplicationAriaLabel(application));
                    // Link clicks close without focus restore, since following the href leaves the
                    // current view.
                    builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseWithoutFocusRestore));
                    builder.AddContent(77, ApplicationMark(application));
                    builder.OpenElement(78, "span");
                    builder.AddAttribute(79, "class", "portal-application-launcher-copy");
                    builder.AddContent(80, ApplicationWordmark(application));
                    if (!string.IsNullOrWhiteSpace(application.Description))
                    {
                        builder.OpenElement(81, "small");
                        builder.AddContent(82, application.Description);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // Every non-current item also gets a second link to the same href that opens in a
                // new tab.
                builder.OpenElement(83, "a");
                builder.AddAttribute(84, "href", application.Href);
                builder.AddAttribute(85, "class", "portal-application-new-window");
                builder.AddAttribute(86, "target", "_blank");
                builder.AddAttribute(87, "rel", "noopener");
                builder.AddAttribute(88, "title", $"Open {application.Label} in a new window");
                builder.AddAttribute(89, "aria-label", NewWindowAriaLabel(application));
                builder.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseWithoutFocusRestore));
                builder.AddMarkupContent(91, "<span class=\"material-symbols-outlined\" aria-hidden=\"true\">open_in_new</span>");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        // Closes the nav. The footer follows inside the section, and the section is closed last.
        builder.CloseElement();

        // The footer link appears only when the parent brand has a non-blank Href.
        if (ParentBrand is not null && !string.IsNullOrWhiteSpace(ParentBrand.Href))
        {
            builder.OpenElement(92, "footer");
            builder.AddAttribute(93, "class", "portal-application-launcher-footer");
            builder.OpenElement(94, "a");
            builder.AddAttribute(95, "href", ParentBrand.Href);
            builder.AddAttribute(96, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseWithoutFocusRestore));
            builder.AddMarkupContent(97, "\n    View all ");
            builder.AddContent(98, ParentBrand.Label);
            builder.AddMarkupContent(99, " applications\n    ");
            builder.AddMarkupContent(100, "<span class=\"material-symbols-outlined\" aria-hidden=\"true\">arrow_forward</span>");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        // Forces the panel closed when new parameters hide the launcher, so it does not come back
        // already open when it reappears.
        if (!ShowLauncher)
        {
            _open = false;
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Each flag is cleared before its await, so a render that happens while FocusAsync is
        // pending does not apply the same focus move twice.
        if (_focusFirstApplication)
        {
            _focusFirstApplication = false;
            await _firstApplicationLink.FocusAsync();
        }

        if (_restoreTriggerFocus)
        {
            _restoreTriggerFocus = false;
            await _trigger.FocusAsync();
        }
    }

    private void Toggle()
    {
        // Opening requests focus on the first application link. Closing through the trigger clears
        // that request and moves no focus.
        _open = !_open;
        _focusFirstApplication = _open;
    }

    private void Close()
    {
        // Used by the backdrop, the close button and Escape. Focus goes back to the trigger after
        // the closing render.
        _open = false;
        _restoreTriggerFocus = true;
    }

    private void CloseWithoutFocusRestore()
    {
        // Also cancels any pending trigger focus restore left over from an earlier close.
        _open = false;
        _restoreTriggerFocus = false;
    }

    private void HandleKeyDown(KeyboardEventArgs args)
    {
        // Other keys are ignored, so no arrow-key navigation is handled here.
        if (args.Key == "Escape")
        {
            Close();
        }
    }

    private bool IsCurrent(PortalShellApplicationModel application) =>
        PortalAppShellComposition.IsCurrentApplication(application, CurrentApplicationId);

    /// <summary>
    /// Compares Ids without regard to case, so Ids differing only in case would match each other.
    /// </summary>
    private bool IsFirstSwitchable(PortalShellApplicationModel application) =>
        FirstSwitchable is not null && string.Equals(FirstSwitchable.Id, application.Id, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Keeps only letters and digits and lowercases them: "Core Tools" becomes
    /// "portal-application-group-coretools". Labels that differ only in case, spaces or punctuation
    /// therefore produce the same id.
    /// </summary>
    private static string GroupHeadingId(PortalApplicationLauncherGroup group) =>
        $"portal-application-group-{new string(group.Label.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant()}";

    /// <summary>
    /// Falls back to "Open {Label}" when no aria label is set; for example, Label "Mail" gives
    /// "Open Mail".
    /// </summary>
    private static string ApplicationAriaLabel(PortalShellApplicationModel application) =>
        string.IsNullOrWhiteSpace(application.AriaLabel)
            ? $"Open {application.Label}"
            : application.AriaLabel;

    /// <summary>
    /// Falls back to the same text used for the link's title when no new-window aria label is set.
    /// </summary>
    private static string NewWindowAriaLabel(PortalShellApplicationModel application) =>
        string.IsNullOrWhiteSpace(application.NewWindowAriaLabel)
            ? $"Open {application.Label} in a new window"
            : application.NewWindowAriaLabel;

    /// <summary>
    /// Its sequence numbers start at 0 again because the fragment is rendered in its own frame
    /// range. An image is used when MarkImageSrc is set; otherwise a text badge, hidden from
    /// assistive technology because the surrounding link carries its own aria label.
    /// </summary>
    private static RenderFragment ApplicationMark(PortalShellApplicationModel application) => builder =>
    {
        if (!string.IsNullOrWhiteSpace(application.MarkImageSrc))
        {
            builder.OpenElement(0, "img");
            builder.AddAttribute(1, "class", "portal-application-launcher-mark-image");
            builder.AddAttribute(2, "src", application.MarkImageSrc);
            builder.AddAttribute(3, "alt", application.MarkImageAlt);
            builder.CloseElement();
            return;
        }

        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "portal-application-launcher-mark");
        builder.AddAttribute(6, "aria-hidden", "true");
        builder.AddContent(7, EffectiveMarkText(application));
        builder.CloseElement();
    };

    private static RenderFragment ApplicationWordmark(PortalShellApplicationModel application) => builder =>
    {
        builder.OpenElement(0, "strong");

        // With neither a prefix nor a suffix, the wordmark is just the label in a strong element.
        if (string.IsNullOrWhiteSpace(application.WordmarkPrefix) &&
            string.IsNullOrWhiteSpace(application.WordmarkSuffix))
        {
            builder.AddContent(1, application.Label);
            builder.CloseElement();
            return;
        }

        // A blank prefix with a set suffix uses the whole label as the prefix. Prefix and suffix
        // are trimmed but the separator is not: prefix " Core ", separator " ", suffix "Desk"
        // renders "Core" then " Desk".
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "portal-application-wordmark-prefix");
        builder.AddContent(4, string.IsNullOrWhiteSpace(application.WordmarkPrefix)
            ? application.Label
            : application.WordmarkPrefix.Trim());
        builder.CloseElement();

        if (!string.IsNullOrWhiteSpace(application.WordmarkSuffix))
        {
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "portal-application-wordmark-suffix");
            builder.AddContent(7, application.WordmarkSeparator);
            builder.AddContent(8, application.WordmarkSuffix.Trim());
            builder.CloseElement();
        }

        builder.CloseElement();
    };

    private static string EffectiveMarkText(PortalShellApplicationModel application)
    {
        // A non-blank MarkText wins and is trimmed.
        if (!string.IsNullOrWhiteSpace(application.MarkText))
        {
            return application.MarkText.Trim();
        }

        // Otherwise the mark is made from the uppercase first letters of at most the first two
        // words: "customer billing portal" gives "CB", and "Mail" gives "M". RemoveEmptyEntries
        // together with TrimEntries leaves only non-empty parts, so part[0] always exists, and a
        // blank label yields an empty string.
        return string.Concat(application.Label
            .Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Take(2)
            .Select(part => char.ToUpperInvariant(part[0])));
    }
}
