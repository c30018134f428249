/*
 * Init-only navigation link whose Href falls back to "/" and Icon to chevron_right when unset.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellNavLinkModel
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public string Href { get; init; } = "/";
    public string Icon { get; init; } = "chevron_right";
    public string? Description { get; init; }
}
