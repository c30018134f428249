/*
 * Describes a file or item attached to an activity entry. Detail and Href are optional.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellActivityAttachmentModel
{
    public string Name { get; init; } = "";
    public string Icon { get; init; } = "draft";
    public string? Detail { get; init; }
    public string? Href { get; init; }
}
