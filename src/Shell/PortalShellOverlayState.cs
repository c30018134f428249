namespace Core.Portal.Chrome.Shell;

/// <summary>Pure drawer/backdrop state rules.</summary>
public static class PortalShellOverlayState
{
    /// <summary>Whether a committed Portal navigation should collapse the overlay sidebar.</summary>
    public static bool ShouldCollapseSidebarAfterNavigation(
        bool sidebarOverlayViewport,
        bool mobileNavigationViewport) =>
        sidebarOverlayViewport || mobileNavigationViewport;

    /// <summary>Whether an interactive backdrop owns trusted dismissal and inert content.</summary>
    public static bool IsNavigationBackdropVisible(
        bool mobileNavigationOpen,
        bool sidebarOverlayViewport,
        bool sidebarCollapsed) =>
        mobileNavigationOpen || (sidebarOverlayViewport && !sidebarCollapsed);
}
