/*
 * Holds a user's sign-in setup for an admin panel: local password, Google and Apple links, and any
 * pending reset email, plus the action paths for each operation. Read-only properties turn these
 * flags into capability checks and display text. Each text property checks the flags in a fixed
 * order, so the first condition that matches decides the wording.
 */
namespace Core.Portal.Chrome.Models;

public sealed class UserAuthAdminPanelModel
{
    public string AccountLabel { get; init; } = "customer account";
    public string? EmailAddress { get; init; }
    public bool HasLocalPassword { get; init; }
    public bool IsGoogleLinked { get; init; }
    public bool IsAppleLinked { get; init; }
    public string? GoogleLinkedEmail { get; init; }
    public string? AppleLinkedEmail { get; init; }
    public bool HasPendingPasswordReset { get; init; }
    public bool PendingResetIsLinkRecovery { get; init; }
    public string? PendingResetProviderKey { get; init; }
    public string? PendingResetProviderDisplayName { get; init; }
    public string? PendingResetDeliveryEmailAddress { get; init; }
    public DateTime? PendingResetCreatedDateTimeUtc { get; init; }
    public DateTime? PendingResetExpiresAtUtc { get; init; }
    /// <summary>
    /// Each action path defaults to empty. Only LinkProviderActionPath is checked in this type, by
    /// CanManageExternalProviders.
    /// </summary>
    public string EnableLocalPasswordActionPath { get; init; } = string.Empty;
    public string InvalidatePasswordResetActionPath { get; init; } = string.Empty;
    public string InvalidateAndResendPasswordResetActionPath { get; init; } = string.Empty;
    public string LinkProviderActionPath { get; init; } = string.Empty;
    public string UnlinkGoogleActionPath { get; init; } = string.Empty;
    public string UnlinkAppleActionPath { get; init; } = string.Empty;
    /// <summary>
    /// Needs both a local password and a non-blank email. An account with only external sign-in is
    /// false even when it has an email.
    /// </summary>
    public bool CanReceivePasswordResetEmail => HasLocalPassword && !string.IsNullOrWhiteSpace(EmailAddress);
    public bool HasAnyLinkedExternalProvider => IsGoogleLinked || IsAppleLinked;
    /// <summary>
    /// Depends only on the link path, so it stays false when only the unlink paths are set.
    /// </summary>
    public bool CanManageExternalProviders => !string.IsNullOrWhiteSpace(LinkProviderActionPath);
    public string AuthModeDisplay => HasLocalPassword ? "Password enabled" : "External/social only";

    /// <summary>
    /// Adds labels in a fixed order: Password, then Google, then Apple. For example, a password
    /// with an Apple link gives "Password, Apple", and no flags give "None linked".
    /// </summary>
    public string LinkedProvidersDisplay
    {
        get
        {
            var labels = new List<string>();
            if (HasLocalPassword)
            {
                labels.Add("Password");
            }

            if (IsGoogleLinked)
            {
                labels.Add("Google");
            }

            if (IsAppleLinked)
            {
                labels.Add("Apple");
            }

            return labels.Count == 0 ? "None linked" : string.Join(", ", labels);
        }
    }

    /// <summary>
    /// Returns the no-reset text whenever HasPendingPasswordReset is false, even if the
    /// link-recovery fields are set. Naming a provider also needs both the link-recovery flag and a
    /// non-blank display name; otherwise it returns the generic text.
    /// </summary>
    public string PendingResetSummary
    {
        get
        {
            if (!HasPendingPasswordReset)
            {
                return "No active reset email";
            }

            if (PendingResetIsLinkRecovery && !string.IsNullOrWhiteSpace(PendingResetProviderDisplayName))
            {
                return $"Active reset + link {PendingResetProviderDisplayName}";
            }

            return "Active password reset email";
        }
    }

    /// <summary>
    /// A local password wins first, then any linked provider, and only after that does the email
    /// decide. For example, no password, Google linked and no email gives the external sign-in
    /// text, and the email check never runs.
    /// </summary>
    public string ActionGuidance
    {
        get
        {
            if (HasLocalPassword)
            {
                return $"This {AccountLabel} already has local password capability, so the admin action sends a reset link only.";
            }

            if (HasAnyLinkedExternalProvider)
            {
                return $"This {AccountLabel} already uses external sign-in. Enabling password sign-in converts them into mixed mode without removing existing providers.";
            }

            return string.IsNullOrWhiteSpace(EmailAddress)
                ? $"This {AccountLabel} has no email address on file, so enablement is available but email delivery is not."
                : $"Choose whether to enable password sign-in quietly or enable it and immediately send the tokenized setup/reset email.";
        }
    }

    /// <summary>
    /// Reads only the link-recovery fields. Any other state, including one with no pending reset,
    /// gives the password-reset sentence.
    /// </summary>
    public string SupportNote
    {
        get
        {
            if (PendingResetIsLinkRecovery && !string.IsNullOrWhiteSpace(PendingResetProviderDisplayName))
            {
                return $"An active reset email is out to finish linking {PendingResetProviderDisplayName} for this {AccountLabel}.";
            }

            return $"An active password reset email is already out for this {AccountLabel}.";
        }
    }
}
