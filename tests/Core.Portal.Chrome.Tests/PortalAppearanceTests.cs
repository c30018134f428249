/*
 * Tests of the appearance service and the preference coordinator, wired through
 * AddPortalAppearance with fakes: a scripted IJSRuntime, a counting preference store and a fixed
 * principal. The script fake records each call and answers only identifiers given a JSON answer,
 * throwing a JSException otherwise, which is how the tests model the browser script not being
 * loaded. Each Get builds a fresh provider around the same fake instances, so calls, reads and
 * saves can be asserted after the service under test has run.
 */
using System.Security.Claims;
using System.Text.Json;
using Core.Contracts;
using Core.Portal.Chrome.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Core.Portal.Chrome.Tests;

public class PortalAppearanceTests
{
    private sealed class Script : IJSRuntime
    {
        public List<(string Identifier, object? Argument)> Calls { get; } = [];
        public Dictionary<string, string> Answers { get; } = [];

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args)
        {
            // Only the first argument is kept; a call without arguments records null.
            Calls.Add((identifier, args?.FirstOrDefault()));
            // The stored JSON is deserialized into whatever type the caller asks for, so each test
            // supplies exactly the payload the script would return.
            return Answers.TryGetValue(identifier, out var json)
                ? ValueTask.FromResult(JsonSerializer.Deserialize<TValue>(json)!)
                : throw new JSException("CorePortalAppearance is not defined");
        }

        /// <summary>
        /// The cancellable overload forwards the call and ignores the token.
        /// </summary>
        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args) =>
            InvokeAsync<TValue>(identifier, args);
    }

    /// <summary>
    /// Returns the same principal on every request; an identity built without an authentication
    /// type counts as not authenticated.
    /// </summary>
    private sealed class SignIn(ClaimsPrincipal user) : AuthenticationStateProvider
    {
        public override Task<AuthenticationState> GetAuthenticationStateAsync() => Task.FromResult(new AuthenticationState(user));
    }

    /// <summary>
    /// Counts reads and records saves without storing them, so Stored stays exactly as the test set
    /// it.
    /// </summary>
    private sealed class Store : IPortalUserPreferencesStore
    {
        public UserPreferencesResponse? Stored { get; set; }
        public List<(string UserUid, UpdateUserPreferencesRequest Request)> Saved { get; } = [];
        public int Reads { get; private set; }

        public Task<UserPreferencesResponse?> GetAsync(string userUid, CancellationToken cancellationToken)
        {
            Reads++;
            return Task.FromResult(Stored);
        }

        public Task SaveAsync(string userUid, UpdateUserPreferencesRequest request, CancellationToken cancellationToken)
        {
            Saved.Add((userUid, request));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The camelCase payload readAll answers with, used both for the ReadAllAsync mapping and as
    /// the values a coordinator seeds the store with.
    /// </summary>
    private const string Snapshot = """{"theme":"dark","textScale":"large","density":"compact","displayTimeZone":"Europe/Oslo","language":"nb-NO"}""";

    private readonly Script script = new();
    private readonly Store store = new();

    /// <summary>
    /// The options callback changes only the theme storage key, which lets the configure test tell
    /// a custom key from the defaults; the fakes are registered after AddPortalAppearance and are
    /// shared singletons.
    /// </summary>
    private T Get<T>(ClaimsPrincipal? user = null) where T : notnull =>
        new ServiceCollection()
            .AddPortalAppearance(options => options.ThemeStorageKey = "acme.theme")
            .AddSingleton<IJSRuntime>(script)
            .AddSingleton<IPortalUserPreferencesStore>(store)
            .AddSingleton<AuthenticationStateProvider>(new SignIn(user ?? new ClaimsPrincipal(new ClaimsIdentity())))
            .BuildServiceProvider()
            .GetRequiredService<T>();

    /// <summary>
    /// Passing an authentication type makes the identity authenticated even without claims, so
    /// User() is a signed-in user with nothing to identify them.
    /// </summary>
    private static ClaimsPrincipal User(params Claim[] claims) => new(new ClaimsIdentity(claims, "test"));

    [Fact]
    public async Task SetCallsApplyTheNormalisedStateAndRaiseChanged()
    {
        var appearance = Get<PortalAppearanceService>();
        var changes = 0;
        appearance.Changed += () => changes++;
        script.Answers["CorePortalAppearance.setDensity"] =
            """{"themePreference":"DARK","effectiveTheme":"dark","textScale":"huge","density":"Spacious"}""";

        await appearance.SetDensityAsync("spacious");

        // The argument sent is the value as requested, spacious, not the value the script answers
        // with.
        Assert.Equal(("CorePortalAppearance.setDensity", (object?)"spacious"), script.Calls.Single());
        // State is taken from the script's answer, not from the argument: DARK parses to Dark and
        // sets dark mode, the unknown huge gives default, and Spacious is expected as comfortable.
        Assert.Equal((PortalThemePreference.Dark, "dark", true, "default", "comfortable"),
            (appearance.CurrentPreference, appearance.EffectiveThemeName, appearance.IsDarkMode, appearance.TextScale, appearance.Density));
        // Changed fires once per set call.
        Assert.Equal(1, changes);

        script.Answers["CorePortalAppearance.setThemePreference"] =
            """{"themePreference":"system","effectiveTheme":"light","textScale":"xlarge","density":"compact"}""";
        // System is sent as lower-case system, and xlarge and compact are kept exactly as
        // answered, so both count as valid values.
        await appearance.SetPreferenceAsync(PortalThemePreference.System);
        Assert.Equal((PortalThemePreference.System, "light", "xlarge", "compact"),
            (appearance.CurrentPreference, appearance.EffectiveThemeName, appearance.TextScale, appearance.Density));
        Assert.Equal("system", script.Calls[^1].Argument);
    }

    [Fact]
    public async Task UnavailableScriptKeepsDefaultsAndStillRaisesChanged()
    {
        var appearance = Get<PortalAppearanceService>();
        var changes = 0;
        appearance.Changed += () => changes++;

        // No answer is configured, so the script throws; the service is expected to swallow it,
        // keep its defaults (System, light, default, standard) and still raise Changed.
        await appearance.SetTextScaleAsync("large");

        Assert.Equal((PortalThemePreference.System, "light", "default", "standard"),
            (appearance.CurrentPreference, appearance.EffectiveThemeName, appearance.TextScale, appearance.Density));
        Assert.Equal(1, changes);
        // With the script unavailable, ReadAllAsync gives null rather than throwing.
        Assert.Null(await appearance.ReadAllAsync());
    }

    [Fact]
    public async Task InitializeConfiguresOnceWithTheOptionsKeysAndReadAllReturnsTheSnapshot()
    {
        var appearance = Get<PortalAppearanceService>();
        script.Answers["CorePortalAppearance.configure"] = "null";
        script.Answers["CorePortalAppearance.readAll"] = Snapshot;

        await appearance.InitializeAsync();
        // The second call is expected to do nothing, leaving configure as the only recorded call.
        await appearance.InitializeAsync();

        // The options are checked by property name: the theme key set in Get, plus the default
        // language key and theme preference.
        var options = JsonSerializer.SerializeToElement(script.Calls.Single().Argument);
        Assert.Equal("acme.theme", options.GetProperty("themeStorageKey").GetString());
        Assert.Equal("portal.language", options.GetProperty("languageStorageKey").GetString());
        Assert.Equal("system", options.GetProperty("defaultThemePreference").GetString());
        Assert.Equal(new PortalAppearanceSnapshot("dark", "large", "compact", "Europe/Oslo", "nb-NO"), await appearance.ReadAllAsync());
    }

    [Fact]
    public async Task SignedInUserWithAStoredProfileIsHydratedOncePerSession()
    {
        // The uid claim holds a GUID, which is expected to win over sub as the user key.
        var uid = Guid.NewGuid();
        var coordinator = Get<PortalPreferenceCoordinator>(User(new Claim("sub", "user_1"), new Claim("uid", uid.ToString())));
        store.Stored = new() { Theme = "dark", TextScale = "small", Language = "fr-FR", UpdatedAtUtc = "2026-12-01T00:00:00Z" };
        script.Answers["CorePortalAppearance.configure"] = "null";
        script.Answers["CorePortalAppearance.hydrateFromProfile"] = "null";

        await coordinator.EnsureSyncedAsync();
        // A second sync is expected to do nothing: one store read and one configure-then-hydrate
        // pair in total.
        await coordinator.EnsureSyncedAsync();

        Assert.Equal(["CorePortalAppearance.configure", "CorePortalAppearance.hydrateFromProfile"], script.Calls.Select(call => call.Identifier));
        // The stored profile's theme, scale and language go to hydrateFromProfile, and nothing is
        // saved back because a profile exists.
        var profile = JsonSerializer.SerializeToElement(script.Calls[1].Argument);
        Assert.Equal(("dark", "small", "fr-FR"), (profile.GetProperty("theme").GetString(), profile.GetProperty("textScale").GetString(), profile.GetProperty("language").GetString()));
        Assert.Equal(1, store.Reads);
        Assert.Empty(store.Saved);
        // Resolve returns the uid claim's GUID text when it parses.
        Assert.Equal(uid.ToString(), PortalUserIdentity.Resolve(User(new Claim("sub", "user_1"), new Claim("uid", uid.ToString()))));
    }

    [Fact]
    public async Task SignedInUserWithoutAStoredProfileSeedsTheStoreAndPersistSaves()
    {
        // The email claim is padded and mixed-case; the store key is expected to be
        // DeterministicUid of the trimmed, lower-cased address.
        var coordinator = Get<PortalPreferenceCoordinator>(User(new Claim(ClaimTypes.Email, " Ada@Example.test ")));
        // This profile has a theme but an empty UpdatedAtUtc and is expected to count as none, so
        // the coordinator seeds the store from the browser snapshot instead.
        store.Stored = new() { Theme = "light" };
        script.Answers["CorePortalAppearance.configure"] = "null";
        script.Answers["CorePortalAppearance.readAll"] = Snapshot;

        await coordinator.EnsureSyncedAsync();
        await coordinator.PersistCurrentAsync();

        var uid = PortalUserIdentity.DeterministicUid("ada@example.test").ToString();
        // Two saves under one key: the seed from EnsureSyncedAsync, then PersistCurrentAsync.
        Assert.Equal([uid, uid], store.Saved.Select(saved => saved.UserUid));
        Assert.Equal(("dark", "large", "compact", "Europe/Oslo", "nb-NO"),
            (store.Saved[0].Request.Theme, store.Saved[0].Request.TextScale, store.Saved[0].Request.Density, store.Saved[0].Request.DisplayTimeZone, store.Saved[0].Request.Language));
        // A uid claim that is not a GUID is skipped in favour of the email, which gives the same
        // deterministic key.
        Assert.Equal(uid, PortalUserIdentity.Resolve(User(new Claim("uid", "not-a-guid"), new Claim("email", "ada@example.test"))));
    }

    [Fact]
    public async Task AnonymousUserTouchesNeitherScriptNorStore()
    {
        // No user is passed, so the principal is not authenticated.
        var coordinator = Get<PortalPreferenceCoordinator>();

        await coordinator.EnsureSyncedAsync();
        await coordinator.PersistCurrentAsync();

        // An anonymous user gets neither the configure call nor any store read or save.
        Assert.Empty(script.Calls);
        Assert.Equal(0, store.Reads);
        Assert.Empty(store.Saved);
        // A signed-in principal with neither a uid nor an email claim also resolves to null.
        Assert.Null(PortalUserIdentity.Resolve(User()));
    }
}
