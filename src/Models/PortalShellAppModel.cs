/*
 * Init-only app entry pairing an Id with an optional BadgeCount.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellAppModel
{
    public string Id { get; init; } = "";
    public int? BadgeCount { get; init; }
}
