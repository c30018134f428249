/*
 * Holds one labelled navigation section with its flat links and its link trees. Both lists default
 * to empty.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellNavSectionModel
{
    public string Label { get; init; } = "";
    public IReadOnlyList<PortalShellNavLinkModel> Links { get; init; } = [];
    public IReadOnlyList<PortalShellNavTreeModel> Trees { get; init; } = [];
}
