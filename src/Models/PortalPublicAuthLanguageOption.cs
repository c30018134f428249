/*
 * Pairs a culture code with its display label, defaulting to US English.
 */
namespace Core.Portal.Chrome.Models;

public sealed class PortalPublicAuthLanguageOption
{
    public string Code { get; init; } = "en-US";

    public string Label { get; init; } = "English (United States)";
}
