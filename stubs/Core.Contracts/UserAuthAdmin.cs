// Stand-in for the maker's Core.Contracts package: the auth admin API's request and
// response types that Core.Portal.Chrome's UserAuthAdminApiClient sends and reads.
namespace Core.Contracts;

public sealed class UserLinkedProvidersResponse
{
    public string? EmailAddress { get; init; }
    public bool HasLocalPassword { get; init; }
    public bool IsGoogleLinked { get; init; }
    public bool IsAppleLinked { get; init; }
    public string? GoogleLinkedEmail { get; init; }
    public string? AppleLinkedEmail { get; init; }
}

public sealed class UserLinkExternalProviderRequest
{
    /// <summary>The email address the external provider signs in with.</summary>
    public string? EmailAddress { get; init; }
}

public sealed class UserEnableLocalPasswordResult
{
    public bool HasLocalPassword { get; init; }
    public bool ResetEmailSent { get; init; }
}

public sealed class UserResetInvalidationResult
{
    public int InvalidatedCount { get; init; }
}

public sealed class UserActivePasswordResetState
{
    public bool HasPendingPasswordReset { get; init; }
    public bool IsLinkRecovery { get; init; }
    public string? ProviderKey { get; init; }
    public string? ProviderDisplayName { get; init; }
    public string? DeliveryEmailAddress { get; init; }
    public DateTime? CreatedDateTimeUtc { get; init; }
    public DateTime? ExpiresAtUtc { get; init; }
}

public sealed class UserExternalLoginRecoveryRequest
{
    public string EmailAddress { get; init; } = string.Empty;
    public string ProviderKey { get; init; } = string.Empty;
}
