// Stand-in for the maker's Core.Contracts package: the user-preference store contract
// that Core.Portal.Chrome's PortalPreferenceCoordinator calls. A host hands in the store.
namespace Core.Contracts;

/// <summary>Per-user store of appearance preferences, implemented by the host.</summary>
public interface IPortalUserPreferencesStore
{
    /// <summary>The stored profile of the user, or null when none is stored.</summary>
    Task<UserPreferencesResponse?> GetAsync(string userUid, CancellationToken cancellationToken);

    Task SaveAsync(string userUid, UpdateUserPreferencesRequest request, CancellationToken cancellationToken);
}

public sealed class UserPreferencesResponse
{
    public string? Theme { get; init; }
    public string? TextScale { get; init; }
    public string? Density { get; init; }
    public string? DisplayTimeZone { get; init; }
    public string? Language { get; init; }

    /// <summary>When the profile was last saved; empty when nothing was ever saved.</summary>
    public string UpdatedAtUtc { get; init; } = string.Empty;
}

public sealed class UpdateUserPreferencesRequest
{
    public string? Theme { get; init; }
    public string? TextScale { get; init; }
    public string? Density { get; init; }
    public string? DisplayTimeZone { get; init; }
    public string? Language { get; init; }
}
