/*
 * Holds the session's theme preference, effective theme, text scale and density as C# properties,
 * and changes them only by calling browser functions under CorePortalAppearance. Each public
 * setter and InitializeAsync make one interop call through InvokeAndApplyAsync, which takes the
 * state the browser returns, coerces it to a fixed set of values in ApplyState, then raises
 * Changed. Interop errors of the two caught kinds are swallowed, so the constructor defaults stay
 * in place when no browser is present. ReadAllAsync returns the raw stored values, and
 * PortalPreferenceCoordinator calls InitializeAsync before it hydrates or reads.
 */
namespace Core.Portal.Chrome.Services;

using System.Text.Json.Serialization;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;

/// <summary>
/// Manages the active color scheme and typography settings for the current user session.
/// Reads, writes, and synchronizes preferences with the browser via JavaScript interop,
/// supporting theme switching, text scaling, density control, language localization, and timezone display preferences.
/// </summary>
public sealed class PortalAppearanceService
{
    private readonly IJSRuntime jsRuntime;
    private readonly IOptions<PortalAppearanceOptions> optionsAccessor;
    private bool _initialized;

    public PortalAppearanceService(IJSRuntime jsRuntime, IOptions<PortalAppearanceOptions> options)
    {
        this.jsRuntime = jsRuntime;
        this.optionsAccessor = options;
        // These defaults equal the fallback of each mapping in ApplyState, so a session without
        // interop looks the same as one whose browser sent unrecognized values.
        CurrentPreference = PortalThemePreference.System;
        EffectiveThemeName = "light";
        TextScale = "default";
        Density = "standard";
    }

    /// <summary>Fires after every attempt to apply appearance state.</summary>
    public event Action? Changed;

    public PortalThemePreference CurrentPreference { get; private set; }
    public string EffectiveThemeName { get; private set; }
    public string TextScale { get; private set; }
    public string Density { get; private set; }
    /// <summary>
    /// Reads the effective theme rather than CurrentPreference, so a System preference yields true
    /// when the browser reports its effective theme as "dark".
    /// </summary>
    public bool IsDarkMode => string.Equals(EffectiveThemeName, "dark", StringComparison.OrdinalIgnoreCase);

    public async Task InitializeAsync()
    {
        // Only a completed configure call sets the flag, and a swallowed interop error counts as
        // completed, so configure is not retried in that case.
        if (_initialized)
        {
            return;
        }

        await InvokeAndApplyAsync("CorePortalAppearance.configure", ToClientOptions(optionsAccessor.Value));
        _initialized = true;
    }

    public Task SetPreferenceAsync(PortalThemePreference preference)
        => InvokeAndApplyAsync("CorePortalAppearance.setThemePreference", Format(preference));

    public Task SetTextScaleAsync(string textScale)
        => InvokeAndApplyAsync("CorePortalAppearance.setTextScale", textScale);

    public Task SetDensityAsync(string density)
        => InvokeAndApplyAsync("CorePortalAppearance.setDensity", density);

    /// <summary>
    /// The returned state has no language or time zone fields, so these two calls update none of
    /// the C# properties, though Changed still fires.
    /// </summary>
    public Task SetLanguageAsync(string language)
        => InvokeAndApplyAsync("CorePortalAppearance.setLanguage", language ?? string.Empty);

    public Task SetDisplayTimeZoneAsync(string displayTimeZone)
        => InvokeAndApplyAsync("CorePortalAppearance.setDisplayTimeZone", displayTimeZone ?? string.Empty);

    /// <summary>
    /// Applies a persisted profile to local presentation without echoing values back to the server.
    /// </summary>
    public Task HydrateFromProfileAsync(object profile)
        => InvokeAndApplyAsync("CorePortalAppearance.hydrateFromProfile", profile);

    /// <summary>Reads the full current snapshot (used to persist local overrides to the user profile).</summary>
    public Task<PortalAppearanceSnapshot?> ReadAllAsync()
        => InvokeAsync<PortalAppearanceSnapshot?>("CorePortalAppearance.readAll");

    private async Task InvokeAndApplyAsync(string identifier, object? argument)
    {
        try
        {
            // A null result reaches ApplyState, which then leaves all four properties as they
            // were.
            var state = await jsRuntime.InvokeAsync<PortalAppearanceState?>(identifier, argument);
            ApplyState(state);
        }
        catch (Exception exception) when (exception is JSException or InvalidOperationException)
        {
            // Keep defaults when JS interop is unavailable.
        }

        // Raised after the catch as well, so subscribers re-render with the previous or default
        // values when interop fails.
        Changed?.Invoke();
    }

    /// <summary>
    /// The anonymous object is serialized with these camelCase names, and the default preference
    /// goes as a lowercase string, e.g. "system".
    /// </summary>
    private static object ToClientOptions(PortalAppearanceOptions value)
        => new
        {
            themeStorageKey = value.ThemeStorageKey,
            textScaleStorageKey = value.TextScaleStorageKey,
            densityStorageKey = value.DensityStorageKey,
            displayTimeZoneStorageKey = value.DisplayTimeZoneStorageKey,
            displayTimeZoneInheritValue = value.DisplayTimeZoneInheritValue,
            languageStorageKey = value.LanguageStorageKey,
            defaultThemePreference = Format(value.DefaultThemePreference)
        };

    private async Task<T?> InvokeAsync<T>(string identifier)
    {
        try
        {
            return await jsRuntime.InvokeAsync<T?>(identifier);
        }
        catch (Exception exception) when (exception is JSException or InvalidOperationException)
        {
            // Gives null for reference types, which makes SaveLocalAsync skip saving.
            return default;
        }
    }

    private void ApplyState(PortalAppearanceState? state)
    {
        if (state is null)
        {
            return;
        }

        // Compares case-insensitively: "Dark" becomes Dark, while null or "auto" becomes System.
        CurrentPreference = state.ThemePreference?.ToLowerInvariant() switch
        {
            "light" => PortalThemePreference.Light,
            "dark" => PortalThemePreference.Dark,
            _ => PortalThemePreference.System
        };
        // Only two results exist: any value other than "dark" in any casing, such as "sepia",
        // becomes "light".
        EffectiveThemeName = string.Equals(state.EffectiveTheme, "dark", StringComparison.OrdinalIgnoreCase)
            ? "dark"
            : "light";
        // This match is case-sensitive, so "Large" falls back to "default" while "large" is kept.
        TextScale = state.TextScale is "small" or "large" or "xlarge" ? state.TextScale : "default";
        // "Spacious" is lowercased and folded into "comfortable"; null or unknown values give
        // "standard".
        Density = state.Density?.ToLowerInvariant() switch
        {
            "compact" => "compact",
            "comfortable" or "spacious" => "comfortable",
            _ => "standard"
        };
    }

    /// <summary>
    /// Produces "light", "dark" or "system", the same strings ApplyState parses back.
    /// </summary>
    private static string Format(PortalThemePreference preference)
        => preference.ToString().ToLowerInvariant();

    /// <summary>
    /// The property names must match the keys in the object the browser functions return, or
    /// deserialization leaves them null.
    /// </summary>
    private sealed record PortalAppearanceState(
        [property: JsonPropertyName("themePreference")] string? ThemePreference,
        [property: JsonPropertyName("effectiveTheme")] string? EffectiveTheme,
        [property: JsonPropertyName("textScale")] string? TextScale,
        [property: JsonPropertyName("density")] string? Density);
}

/// <summary>Immutable snapshot of persisted local appearance values for profile synchronization.</summary>
public sealed record PortalAppearanceSnapshot(
    [property: JsonPropertyName("theme")] string Theme,
    [property: JsonPropertyName("textScale")] string TextScale,
    [property: JsonPropertyName("density")] string Density,
    [property: JsonPropertyName("displayTimeZone")] string DisplayTimeZone,
    [property: JsonPropertyName("language")] string Language);
