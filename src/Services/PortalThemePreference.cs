namespace Core.Portal.Chrome.Services;

/// <summary>The user's color theme choice; System follows the browser's color scheme.</summary>
public enum PortalThemePreference
{
    System,
    Light,
    Dark
}
