/*
 * Immutable records for a shell link target and for a labelled group of launcher applications.
 */
using Core.Portal.Chrome.Models;

namespace Core.Portal.Chrome.Shell;

public sealed record PortalShellTarget(string Href);

public sealed record PortalApplicationLauncherGroup(
    string Label,
    IReadOnlyList<PortalShellApplicationModel> Applications);
