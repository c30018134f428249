using System.Globalization;

namespace Core.Portal.Chrome.Models;

/// <summary>
/// Framework-neutral metric value for shell KPI surfaces.
/// </summary>
/// <param name="Value">Already-formatted display value; keep currency/unit formatting in the contributing bounded context.</param>
/// <param name="Caption">Optional operator context such as a comparison, unit, or status hint.</param>
/// <param name="Href">Optional route target for contribution tiles that should navigate to supporting work.</param>
public sealed record PortalKpiSummaryMetricModel(
    string Label,
    string Value,
    string? Caption = null,
    string? Href = null);

/// <summary>
/// Normalizes optional KPI completion percentages for shared shell chart primitives.
/// </summary>
public static class PortalKpiSummaryProgress
{
    /// <summary>
    /// Null stays null. Other values are clamped to 0..100, so 120 becomes 100 and -5 becomes 0.
    /// </summary>
    public static double? Normalize(double? value)
        => value.HasValue ? Math.Clamp(value.Value, 0, 100) : null;

    /// <summary>
    /// Rounds to a whole percent in the invariant culture, so 42.6 gives "43%". Null gives an em
    /// dash.
    /// </summary>
    public static string Format(double? value)
    {
        var normalized = Normalize(value);

        return normalized.HasValue
            ? $"{normalized.Value.ToString("0", CultureInfo.InvariantCulture)}%"
            : "—";
    }

    /// <summary>
    /// Returns the remaining share as invariant text, so 42.6 gives "57.4" and 100 gives "0". Null
    /// gives "100", the same as no progress.
    /// </summary>
    public static string Offset(double? value)
    {
        var normalized = Normalize(value);

        return normalized.HasValue
            ? (100 - normalized.Value).ToString("0.###", CultureInfo.InvariantCulture)
            : "100";
    }
}
