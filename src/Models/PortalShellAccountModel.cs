/*
 * Gathers what the account menu shows: identity and tenant details, the profile and tenant link
 * lists, the language choice, and the logout target. Both link lists default to empty.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellAccountModel
{
    public string DisplayName { get; init; } = "Account";
    public string? EmailAddress { get; init; }
    public string? TenantName { get; init; }
    public bool IsTenantAdmin { get; init; }
    public IReadOnlyList<PortalShellAccountLinkModel> ProfileLinks { get; init; } = [];
    public IReadOnlyList<PortalShellAccountLinkModel> TenantLinks { get; init; } = [];
    /// <summary>
    /// Nullable, unlike the cookie name in the public preferences model.
    /// </summary>
    public string? LanguageCookieName { get; init; }
    /// <summary>
    /// Starts with one default language option, as the public preferences model does.
    /// </summary>
    public IReadOnlyList<PortalPublicAuthLanguageOption> SupportedLanguages { get; init; } = [new()];
    public string SelectedLanguageCode { get; init; } = "en-US";
    public string LocaleStorageKey { get; init; } = "core.portal.uiLocale";
    public string LogoutHref { get; init; } = "/logout";
}
