/*
 * Holds the labels, switches and browser storage keys for the theme, language, text size and
 * density preferences on public sign-in pages. Each selector has its own Show flag, and
 * HasPreferences combines the four flags. IsSelected compares an option against
 * SelectedLanguageCode without regard to case.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalPublicAuthPreferencesModel
{
    /// <summary>
    /// Starts as null even though the type is non-nullable, so it holds a value only when an object
    /// initializer sets one.
    /// </summary>
    public string PublicLanguageCookieName { get; init; } = null!;
    public string PreferencesLabel { get; init; } = "Preferences";
    public string ThemeToggleLabel { get; init; } = "Switch color theme";
    public string DisplayPreferencesLabel { get; init; } = "Display preferences";
    public string SystemThemeLabel { get; init; } = "Auto (follow system settings)";
    public string LightThemeLabel { get; init; } = "Light";
    public string DarkThemeLabel { get; init; } = "Dark";
    public string SwitchToLightThemeLabel { get; init; } = "Switch to light mode";
    public string SwitchToDarkThemeLabel { get; init; } = "Switch to dark mode";
    /// <summary>
    /// Every Show flag defaults to true, so this is false only when a caller turns off all four
    /// selectors.
    /// </summary>
    public bool HasPreferences =>
        ShowThemeToggle ||
        ShowLanguageSelector ||
        ShowTextScaleSelector ||
        ShowDensitySelector;
    public bool ShowThemeToggle { get; init; } = true;
    public string LanguageLabel { get; init; } = "Language";
    public string SystemLanguageLabel { get; init; } = "Auto (follow system language)";
    public bool ShowLanguageSelector { get; init; } = true;
    public string LanguageSelectorId { get; init; } = "core-public-language";
    /// <summary>
    /// The default list holds one option built with its parameterless constructor, so a language
    /// selector never starts with an empty list.
    /// </summary>
    public IReadOnlyList<PortalPublicAuthLanguageOption> SupportedLanguages { get; init; } = [new()];
    /// <summary>
    /// IsSelected compares against this code; an option whose code differs only in case still
    /// counts as selected.
    /// </summary>
    public string SelectedLanguageCode { get; init; } = "en-US";
    /// <summary>
    /// These storage keys and the handoff key are plain strings with no checks here, so any code
    /// that reads the stored values must use the same names.
    /// </summary>
    public string ThemeStorageKey { get; init; } = "core.portal.theme";
    public string LocaleStorageKey { get; init; } = "core.portal.uiLocale";
    public string TextScaleStorageKey { get; init; } = "core.portal.textScale";
    public string DensityStorageKey { get; init; } = "core.portal.density";
    public string AuthPreferenceHandoffStorageKey { get; init; } = "core.portal.authPreferenceHandoff";
    public string DefaultTheme { get; init; } = "light";
    public string LanguageQueryParameterName { get; init; } = "lang";
    public bool ShowTextScaleSelector { get; init; } = true;
    public string TextScaleLabel { get; init; } = "Text size";
    public string SystemTextScaleLabel { get; init; } = "Auto (follow system settings)";
    public string SmallTextScaleLabel { get; init; } = "Small";
    public string DefaultTextScaleLabel { get; init; } = "Default";
    public string LargeTextScaleLabel { get; init; } = "Large";
    public string ExtraLargeTextScaleLabel { get; init; } = "Extra large";
    public string SetTextScaleActionLabel { get; init; } = "Set text size to";

    public bool ShowDensitySelector { get; init; } = true;
    public string DensityLabel { get; init; } = "Density";
    public string SystemDensityLabel { get; init; } = "Auto (follow device)";
    public string CompactDensityLabel { get; init; } = "Compact";
    public string StandardDensityLabel { get; init; } = "Standard";
    public string ComfortableDensityLabel { get; init; } = "Comfortable";
    public string SetDensityActionLabel { get; init; } = "Set density to";
    public string SpaciousDensityLabel { get; init; } = "Spacious";
    public string CloseDialogLabel { get; init; } = "Close";

    /// <summary>
    /// Uses an ordinal, case-insensitive comparison, so "en-us" matches "en-US", while "en" does
    /// not match "en-US". The language argument must not be null; a null Code just gives false.
    /// </summary>
    public bool IsSelected(PortalPublicAuthLanguageOption language)
    {
        return string.Equals(language.Code, SelectedLanguageCode, StringComparison.OrdinalIgnoreCase);
    }
}
