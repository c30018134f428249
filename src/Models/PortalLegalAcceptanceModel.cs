/*
 * Records acceptance of the terms and privacy policy versions, with when, by whom and from where
 * it came.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalLegalAcceptanceModel
{
    public bool Accepted { get; init; }

    public string TermsVersion { get; init; } = string.Empty;

    public string PrivacyPolicyVersion { get; init; } = string.Empty;

    public DateTimeOffset AcceptedAtUtc { get; init; }

    public string AcceptedByName { get; init; } = string.Empty;

    public string AcceptedByEmail { get; init; } = string.Empty;

    public string Source { get; init; } = string.Empty;

    public string? UserAgent { get; init; }

    public string? IpAddress { get; init; }

    /// <summary>
    /// True only when accepted and both version strings are non-blank; the timestamp and identity
    /// fields are not checked.
    /// </summary>
    public bool HasRequiredVersionEvidence =>
        Accepted &&
        !string.IsNullOrWhiteSpace(TermsVersion) &&
        !string.IsNullOrWhiteSpace(PrivacyPolicyVersion);
}
