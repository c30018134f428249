/*
 * Holds one breadcrumb step. When Href is null, the step has no link target.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalShellBreadcrumbModel
{
    public string Label { get; init; } = "";
    public string? Href { get; init; }
}
