/*
 * Marks an entry in the notification feed, using only the shared base members.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellNotificationModel : PortalShellActivityFeedItemModel;
