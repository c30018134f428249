namespace Core.Portal.Chrome.Services;

/// <summary>Storage-key options for non-sensitive browser appearance preferences.</summary>
public sealed class PortalAppearanceOptions
{
    /// <summary>Browser storage key for normalized theme preference.</summary>
    public string ThemeStorageKey { get; set; } = "portal.theme";

    /// <summary>Browser storage key for normalized text scale name.</summary>
    public string TextScaleStorageKey { get; set; } = "portal.textScale";

    /// <summary>Browser storage key for normalized density name.</summary>
    public string DensityStorageKey { get; set; } = "portal.density";

    /// <summary>Browser storage key for a normalized display time-zone identifier.</summary>
    public string DisplayTimeZoneStorageKey { get; set; } = "portal.displayTimeZone";

    /// <summary>The stored time-zone value that explicitly tracks the user's current browser setting.</summary>
    public string? DisplayTimeZoneInheritValue { get; set; }

    /// <summary>Browser storage key for the most recently trusted explicit language selection.</summary>
    public string LanguageStorageKey { get; set; } = "portal.language";

    /// <summary>Default theme used before an in-memory preference source is present.</summary>
    public PortalThemePreference DefaultThemePreference { get; set; } = PortalThemePreference.System;
}
