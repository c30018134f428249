/*
 * Describes one button on an activity item: its label, its target, and whether it is the primary
 * action.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellActivityActionModel
{
    public string Label { get; init; } = "Open";
    public string Href { get; init; } = "/";
    public bool IsPrimary { get; init; }
}
