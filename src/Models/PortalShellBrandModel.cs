/*
 * Describes the shell's brand link: its label, its mark text or image, and its wordmark parts.
 * EffectiveWordmarkPrefix supplies a prefix when none is set.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellBrandModel
{
    public string Label { get; init; } = "Portal";
    public string MarkText { get; init; } = "P";
    public string? MarkImageSrc { get; init; }
    public string MarkImageAlt { get; init; } = string.Empty;
    public bool UseFullLogo { get; init; }
    public string? WordmarkPrefix { get; init; }
    public string WordmarkSeparator { get; init; } = " ";
    public string? WordmarkSuffix { get; init; }
    public string Href { get; init; } = "/";
    public string AriaLabel { get; init; } = "Portal home";
    /// <summary>
    /// A null or blank prefix falls back to Label without trimming; a set prefix is trimmed. For
    /// example, "  Ops " gives "Ops".
    /// </summary>
    public string EffectiveWordmarkPrefix => string.IsNullOrWhiteSpace(WordmarkPrefix)
        ? Label
        : WordmarkPrefix.Trim();
}
