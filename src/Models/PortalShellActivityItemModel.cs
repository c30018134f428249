/*
 * Marks an entry in the activity feed, using only the shared base members.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellActivityItemModel : PortalShellActivityFeedItemModel;
