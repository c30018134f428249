/*
 * Describes one entry in shell search: its target, its category (default "NAVIGATION"), and extra
 * keywords that can match beyond the label.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellSearchEntryModel
{
    public string Label { get; init; } = "";
    public string Href { get; init; } = "/";
    public string Category { get; init; } = "NAVIGATION";
    public IReadOnlyList<string> Keywords { get; init; } = [];
    public string? Description { get; init; }
}
