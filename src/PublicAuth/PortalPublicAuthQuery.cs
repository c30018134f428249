/*
 * Defines the public sign-in query parameter names and builds the link to the password step.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.WebUtilities;

namespace Core.Portal.Chrome.PublicAuth;

public static class PortalPublicAuthQuery
{
    public const string EmailAddressParameter = "emailAddress";
    public const string LegacyUsernameParameter = "username";
    public const string LanguageParameter = "lang";
    public const string ReturnUrlParameter = "returnUrl";
    public const string SourceParameter = "source";
    public const string StepParameter = "step";
    public const string PasswordStep = "password";

    /// <summary>
    /// Uses the email unless it is null or whitespace, else the legacy username, then trims; both
    /// missing gives empty, e.g. (" ", " bob ") gives bob.
    /// </summary>
    public static string ResolveEmailAddress(string? emailAddress, string? legacyUsername)
        => (string.IsNullOrWhiteSpace(emailAddress) ? legacyUsername : emailAddress)?.Trim() ?? string.Empty;

    public static string BuildPasswordStepPath(
        string? loginPath,
        string emailAddress,
        string? returnUrl,
        string? language = null)
    {
        var query = new Dictionary<string, string?>
        {
            [StepParameter] = PasswordStep,
            [EmailAddressParameter] = emailAddress.Trim(),
            [ReturnUrlParameter] = string.IsNullOrWhiteSpace(returnUrl) ? "/" : returnUrl
        };

        // en-US is compared case-insensitively and left out, so default-language links stay
        // shorter.
        if (!string.IsNullOrWhiteSpace(language)
            && !string.Equals(language, "en-US", StringComparison.OrdinalIgnoreCase))
        {
            query[LanguageParameter] = language.Trim();
        }

        // AddQueryString encodes the values and appends them; a blank login path becomes /login,
        // and a blank return URL was already set to /.
        return QueryHelpers.AddQueryString(
            string.IsNullOrWhiteSpace(loginPath) ? "/login" : loginPath,
            query);
    }
}
