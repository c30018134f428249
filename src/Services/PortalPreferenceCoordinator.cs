/*
 * Keeps one user's appearance preferences in step between the browser and the backend preferences
 * store. EnsureSyncedAsync resolves a user id from the authentication state and initializes the
 * appearance service. It then applies the stored profile locally when that profile carries an
 * update timestamp, and otherwise saves the browser's current values as the first profile.
 * PersistCurrentAsync skips loading and only writes the browser snapshot back. Both paths return
 * without work when the user is unauthenticated or the claims yield no id.
 */
namespace Core.Portal.Chrome.Services;

using global::Core.Contracts;
using Microsoft.AspNetCore.Components.Authorization;

/// <summary>
/// Keeps local UI preferences in sync with the backend profile for the current identity.
/// </summary>
public sealed class PortalPreferenceCoordinator
{
    private readonly AuthenticationStateProvider authenticationStateProvider;
    private readonly IPortalUserPreferencesStore store;
    private readonly PortalAppearanceService appearanceService;
    private bool _synced;

    public PortalPreferenceCoordinator(
        AuthenticationStateProvider authenticationStateProvider,
        IPortalUserPreferencesStore store,
        PortalAppearanceService appearanceService)
    {
        this.authenticationStateProvider = authenticationStateProvider;
        this.store = store;
        this.appearanceService = appearanceService;
    }

    /// <summary>
    /// Loads persisted preferences once per session; seeds the backend when none exist.
    /// </summary>
    public async Task EnsureSyncedAsync(CancellationToken cancellationToken = default)
    {
        if (_synced)
        {
            return;
        }

        var userUid = await ResolveUserUidAsync();
        // The flag stays false here, so a later call after sign-in can still sync.
        if (userUid is null)
        {
            return;
        }

        // Set before any await, so repeat calls return at once and an exception from the store or
        // interop is not retried by this instance.
        _synced = true;
        await appearanceService.InitializeAsync();
        var remote = await store.GetAsync(userUid, cancellationToken);
        // A profile without UpdatedAtUtc is treated as never saved, so the local values seed it
        // instead.
        if (remote is not null && !string.IsNullOrEmpty(remote.UpdatedAtUtc))
        {
            await appearanceService.HydrateFromProfileAsync(new
            {
                theme = remote.Theme,
                textScale = remote.TextScale,
                density = remote.Density,
                displayTimeZone = remote.DisplayTimeZone,
                language = remote.Language
            });
            return;
        }

        await SaveLocalAsync(userUid, cancellationToken);
    }

    /// <summary>Persists the current local appearance snapshot to the backend profile.</summary>
    public async Task PersistCurrentAsync(CancellationToken cancellationToken = default)
    {
        var userUid = await ResolveUserUidAsync();
        if (userUid is not null)
        {
            await SaveLocalAsync(userUid, cancellationToken);
        }
    }

    private async Task SaveLocalAsync(string userUid, CancellationToken cancellationToken)
    {
        // A null snapshot from failed interop means nothing is written, rather than saving empty
        // values.
        var snapshot = await appearanceService.ReadAllAsync();
        if (snapshot is null)
        {
            return;
        }

        var request = new UpdateUserPreferencesRequest
        {
            Theme = snapshot.Theme,
            TextScale = snapshot.TextScale,
            Density = snapshot.Density,
            DisplayTimeZone = snapshot.DisplayTimeZone,
            Language = snapshot.Language
        };

        await store.SaveAsync(userUid, request, cancellationToken);
    }

    private async Task<string?> ResolveUserUidAsync()
    {
        var authState = await authenticationStateProvider.GetAuthenticationStateAsync();
        // Null when the user is not authenticated or no usable id or email-like claim exists.
        return PortalUserIdentity.Resolve(authState.User);
    }
}
