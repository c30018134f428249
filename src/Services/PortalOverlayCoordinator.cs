namespace Core.Portal.Chrome.Services;

/// <summary>
/// Cross-component coordinator that signals when the agent overlay opens so other
/// overlay surfaces can close.
/// </summary>
public sealed class PortalOverlayCoordinator
{
    /// <summary>Fires whenever the agent overlay is opened.</summary>
    public event Action? AgentOpened;

    /// <summary>
    /// Notifies subscribers that an overlay opened so other surfaces can collapse.
    /// </summary>
    public void NotifyAgentOpened()
        => AgentOpened?.Invoke();
}
