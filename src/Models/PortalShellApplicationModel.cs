/*
 * Describes one application in the app switcher: where it links, the group it falls under, and the
 * mark and wordmark parts used to draw it.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellApplicationModel
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public string Href { get; init; } = "";
    public string GroupLabel { get; init; } = "Applications";
    public string? Description { get; init; }
    public string? AppearanceKey { get; init; }
    public string MarkText { get; init; } = "";
    public string? MarkImageSrc { get; init; }
    public string MarkImageAlt { get; init; } = "";
    /// <summary>
    /// Unlike the brand model, this type computes no fallback, so a null prefix stays null.
    /// </summary>
    public string? WordmarkPrefix { get; init; }
    public string WordmarkSeparator { get; init; } = " ";
    public string? WordmarkSuffix { get; init; }
    public string AriaLabel { get; init; } = "";
    /// <summary>
    /// Defaults to empty, like AriaLabel, so any text for new-window links must come from the
    /// caller.
    /// </summary>
    public string NewWindowAriaLabel { get; init; } = "";
}
