/*
 * Holds the label, target and icon name for one link in the account menu.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellAccountLinkModel
{
    public string Label { get; init; } = "";
    public string Href { get; init; } = "/";
    public string Icon { get; init; } = "chevron_right";
}
