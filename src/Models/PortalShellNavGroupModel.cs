/*
 * Groups navigation sections under an optional heading. The collapse flag and the initial
 * expansion flag both default to true.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellNavGroupModel
{
    public string Id { get; init; } = "";
    public string Label { get; init; } = "";
    public bool ShowHeading { get; init; } = true;
    public IReadOnlyList<PortalShellNavSectionModel> Sections { get; init; } = [];
    public bool IsCollapsible { get; init; } = true;
    /// <summary>
    /// Starts expanded by default, whether or not the group can collapse.
    /// </summary>
    public bool InitiallyExpanded { get; init; } = true;
}
