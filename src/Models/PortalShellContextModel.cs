/*
 * Describes the current context chip, with its optional mark, color and badge, together with the
 * title, description and manage label of the selector that changes it.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellContextModel
{
    public string Label { get; init; } = "";
    public string Href { get; init; } = "/";
    public string Icon { get; init; } = "swap_horiz";
    public string? Detail { get; init; }
    public string AriaLabel { get; init; } = "Change context";
    /// <summary>
    /// The mark text, mark color, badge and detail are all optional, and no defaults are computed
    /// for them.
    /// </summary>
    public string? MarkText { get; init; }
    public string? MarkColor { get; init; }
    public string? BadgeText { get; init; }
    public string SelectorTitle { get; init; } = "Select context";
    public string SelectorDescription { get; init; } = "Choose the context used by this workspace.";
    public string ManageLabel { get; init; } = "Manage contexts";
}
