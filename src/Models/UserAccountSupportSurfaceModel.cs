/*
 * Collects what an account support view shows about one user: labels, status and identifiers, plus
 * the authentication admin panel. The panel defaults to a new instance so it is never null.
 */
namespace Core.Portal.Chrome.Models;

public sealed class UserAccountSupportSurfaceModel
{
    public string SectionTitle { get; init; } = "Account support";
    public string? SectionSubtitle { get; init; }
    public string SubjectLabel { get; init; } = "User";
    public string SubjectDisplayName { get; init; } = string.Empty;
    public string? SubjectStatus { get; init; }
    public string? UserTypeLabel { get; init; }
    public string? Username { get; init; }
    public string? EmailAddress { get; init; }
    public string? LegacyIdLabel { get; init; }
    public string? LegacyIdValue { get; init; }
    /// <summary>
    /// A new panel has no password and no linked providers, and its action paths are empty.
    /// </summary>
    public UserAuthAdminPanelModel AuthPanel { get; init; } = new();
}
