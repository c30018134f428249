/*
 * Describes the branding and framing of the public sign-in shell. The computed properties derive
 * the product initial, the wordmark prefix, the logo alt text and the CSS class from the raw
 * settings, with fallbacks where a setting is blank.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalPublicAuthShellModel
{
    /// <summary>
    /// Starts as null despite the non-nullable type; EffectiveProductInitial treats null or blank
    /// as unset.
    /// </summary>
    public string ProductInitial { get; init; } = null!;
    public string WordmarkLogoSrc { get; init; } = null!;
    public string WordmarkLogoAlt { get; init; } = null!;
    public bool UseFullLogo { get; init; }
    public string ProductName { get; init; } = "Portal";
    public string WordmarkPrefix { get; init; } = null!;
    public string WordmarkSeparator { get; init; } = " ";
    public string? WordmarkSuffix { get; init; }
    public string WordmarkHref { get; init; } = "/login";
    public string? AdditionalShellClass { get; init; }
    /// <summary>
    /// For example, "compact" gives "portal-public-shell compact", and null or whitespace gives
    /// only the base class. The added value is not trimmed.
    /// </summary>
    public string ShellCssClass => string.IsNullOrWhiteSpace(AdditionalShellClass)
        ? "portal-public-shell"
        : "portal-public-shell " + AdditionalShellClass;
    public string BrandEyebrow { get; init; } = "Operations";
    public string BrandHeadline { get; init; } = "Sign in to continue.";
    public string AriaLabel { get; init; } = "Portal sign-in";
    /// <summary>
    /// Turns the null default into an empty string.
    /// </summary>
    public string EffectiveWordmarkLogoAlt => WordmarkLogoAlt ?? string.Empty;
    /// <summary>
    /// A blank ProductInitial falls back to the first character of the trimmed ProductName,
    /// upper-cased. For example, " acme " gives "A", and an all-space name gives "P". A set initial
    /// is trimmed but not shortened or upper-cased.
    /// </summary>
    public string EffectiveProductInitial => string.IsNullOrWhiteSpace(ProductInitial)
        ? ProductName.Trim().Length == 0 ? "P" : ProductName.Trim()[0].ToString().ToUpperInvariant()
        : ProductInitial.Trim();
    public string EffectiveWordmarkPrefix => string.IsNullOrWhiteSpace(WordmarkPrefix)
        ? ProductName
        : WordmarkPrefix.Trim();
}
