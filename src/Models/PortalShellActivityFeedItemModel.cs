/*
 * Defines the shared shape of entries in the activity and notification feeds, plus a record that
 * names a dismissed entry by feed and id. Both concrete feed item types derive from the abstract
 * base and add no members.
 */
namespace Core.Portal.Chrome.Models;

/// <summary>
/// Identifies a dismissed entry by pairing the feed it belongs to with the item's Id.
/// </summary>
public sealed record PortalShellActivityDismissedEvent(string Feed, string ItemId);

public abstract class PortalShellActivityFeedItemModel
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "Info";
    public string Title { get; init; } = "";
    public string? Body { get; init; }
    public string Icon { get; init; } = "notifications";
    public string? Href { get; init; }
    public IReadOnlyList<PortalShellActivityActionModel> Actions { get; init; } = [];
    public string? ActorName { get; init; }
    public string? ActorInitials { get; init; }
    public string? AvatarImageUrl { get; init; }
    public string? Timestamp { get; init; }
    public string? RelativeTime { get; init; }
    /// <summary>
    /// New entries count as unread unless the caller sets this to false.
    /// </summary>
    public bool IsUnread { get; init; } = true;
    public bool ShowPresence { get; init; }
    public PortalShellActivityAttachmentModel? Attachment { get; init; }
}
