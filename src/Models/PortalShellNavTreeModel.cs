/*
 * Init-only labelled group of navigation links, empty by default, with the same chevron_right icon
 * default.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellNavTreeModel
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public string Icon { get; init; } = "chevron_right";
    public IReadOnlyList<PortalShellNavLinkModel> Links { get; init; } = [];
}
