/*
 * Wraps an HttpClient to call user authentication admin endpoints: reading linked providers and
 * password-reset state, linking and unlinking external providers, enabling a local password, and
 * requesting resets or login recovery. Each method builds a relative URL under
 * /api/core/auth/users, sends one request and maps the status. Reads return null on a non-success
 * status, link and unlink return a result carrying the error body text, and the request methods
 * return only whether the status was a success. Exceptions from sending or from reading JSON are
 * not caught.
 */
using System.Net.Http.Json;
using Core.Contracts;

namespace Core.Portal.Chrome.Services;

public sealed class UserAuthAdminApiClient
{
    private readonly HttpClient _httpClient;

    /// <summary>
    /// Every path here is relative, so the injected client needs a BaseAddress or each send throws.
    /// </summary>
    public UserAuthAdminApiClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    /// <summary>
    /// Returns null for any non-success status, so callers cannot tell a missing user from a server
    /// error.
    /// </summary>
    public async Task<UserLinkedProvidersResponse?> GetLinkedProvidersAsync(
        int legacyUserId,
        CancellationToken cancellationToken = default)
    {
        // ResponseContentRead buffers the whole body before the awaited call completes, and the
        // using releases it at method end.
        using var response = await _httpClient.GetAsync(
            $"/api/core/auth/users/{legacyUserId}/linked-providers",
            HttpCompletionOption.ResponseContentRead,
            cancellationToken);

        if (!response.IsSuccessStatusCode)
        {
            return null;
        }

        return await response.Content.ReadFromJsonAsync<UserLinkedProvidersResponse>(cancellationToken);
    }

    public async Task<UserAuthProviderCommandResult> LinkProviderAsync(
        int legacyUserId,
        string providerKey,
        UserLinkExternalProviderRequest request,
        CancellationToken cancellationToken = default)
    {
        // The provider key is escaped so characters like / or ? stay inside a single path segment;
        // the request is serialized as a JSON body.
        using var message = new HttpRequestMessage(
            HttpMethod.Post,
            $"/api/core/auth/users/{legacyUserId}/linked-providers/{Uri.EscapeDataString(providerKey)}")
        {
            Content = JsonContent.Create(request)
        };

        using var response = await _httpClient.SendAsync(message, cancellationToken);

        if (response.IsSuccessStatusCode)
        {
            return new UserAuthProviderCommandResult
            {
                Success = true
            };
        }

        // Success stays false and the message is whatever the error body held, possibly null.
        return new UserAuthProviderCommandResult
        {
            ErrorMessage = await TryReadErrorMessageAsync(response, cancellationToken)
        };
    }

    /// <summary>
    /// Mirrors LinkProviderAsync with DELETE and no body.
    /// </summary>
    public async Task<UserAuthProviderCommandResult> UnlinkProviderAsync(
        int legacyUserId,
        string providerKey,
        CancellationToken cancellationToken = default)
    {
        using var message = new HttpRequestMessage(
            HttpMethod.Delete,
            $"/api/core/auth/users/{legacyUserId}/linked-providers/{Uri.EscapeDataString(providerKey)}");

        using var response = await _httpClient.SendAsync(message, cancellationToken);

        if (response.IsSuccessStatusCode)
        {
            return new UserAuthProviderCommandResult
            {
                Success = true
            };
        }

        return new UserAuthProviderCommandResult
        {
            ErrorMessage = await TryReadErrorMessageAsync(response, cancellationToken)
        };
    }

    public async Task<UserEnableLocalPasswordResult?> EnableLocalPasswordAsync(
        int legacyUserId,
        bool sendResetEmail,
        CancellationToken cancellationToken = default)
    {
        // bool.ToString yields True or False, so it is lowercased; true becomes
        // sendResetEmail=true.
        using var request = new HttpRequestMessage(
            HttpMethod.Post,
            $"/api/core/auth/users/{legacyUserId}/convert-to-mixed-mode?sendResetEmail={sendResetEmail.ToString().ToLowerInvariant()}");

        using var response = await _httpClient.SendAsync(request, cancellationToken);

        if (!response.IsSuccessStatusCode)
        {
            return null;
        }

        return await response.Content.ReadFromJsonAsync<UserEnableLocalPasswordResult>(cancellationToken);
    }

    public async Task<UserResetInvalidationResult?> InvalidatePasswordResetAsync(
        int legacyUserId,
        CancellationToken cancellationToken = default)
    {
        using var request = new HttpRequestMessage(
            HttpMethod.Post,
            $"/api/core/auth/users/{legacyUserId}/invalidate-password-reset");

        using var response = await _httpClient.SendAsync(request, cancellationToken);

        if (!response.IsSuccessStatusCode)
        {
            return null;
        }

        return await response.Content.ReadFromJsonAsync<UserResetInvalidationResult>(cancellationToken);
    }

    /// <summary>
    /// Null covers both a failed status and a JSON null body.
    /// </summary>
    public async Task<UserActivePasswordResetState?> GetActivePasswordResetStateAsync(
        int legacyUserId,
        CancellationToken cancellationToken = default)
    {
        using var response = await _httpClient.GetAsync(
            $"/api/core/auth/users/{legacyUserId}/active-password-reset",
            HttpCompletionOption.ResponseContentRead,
            cancellationToken);

        if (!response.IsSuccessStatusCode)
        {
            return null;
        }

        return await response.Content.ReadFromJsonAsync<UserActivePasswordResetState>(cancellationToken);
    }

    public async Task<bool> RequestPasswordResetAsync(
        string emailAddress,
        CancellationToken cancellationToken = default)
    {
        // The email is escaped so + or & in an address does not break the query string.
        using var request = new HttpRequestMessage(
            HttpMethod.Post,
            "/api/core/auth/users/request-password-reset?emailAddress=" + Uri.EscapeDataString(emailAddress));

        using var response = await _httpClient.SendAsync(request, cancellationToken);
        return response.IsSuccessStatusCode;
    }

    /// <summary>
    /// Reports only whether the status was a success; the request is sent as a JSON body.
    /// </summary>
    public async Task<bool> RequestExternalLoginRecoveryAsync(
        UserExternalLoginRecoveryRequest request,
        CancellationToken cancellationToken = default)
    {
        using var message = new HttpRequestMessage(
            HttpMethod.Post,
            "/api/core/auth/users/request-external-login-recovery")
        {
            Content = JsonContent.Create(request)
        };

        using var response = await _httpClient.SendAsync(message, cancellationToken);
        return response.IsSuccessStatusCode;
    }

    /// <summary>
    /// Turns an error body into a message: blank bodies give null, others lose surrounding
    /// whitespace and then quote characters, so a JSON string body "Already linked" becomes Already
    /// linked.
    /// </summary>
    private static async Task<string?> TryReadErrorMessageAsync(
        HttpResponseMessage response,
        CancellationToken cancellationToken)
    {
        var raw = await response.Content.ReadAsStringAsync(cancellationToken);

        if (string.IsNullOrWhiteSpace(raw))
        {
            return null;
        }

        return raw.Trim().Trim('"');
    }
}

/// <summary>
/// Outcome of link and unlink calls; a default instance means failure with no message.
/// </summary>
public sealed class UserAuthProviderCommandResult
{
    public bool Success { get; init; }
    public string? ErrorMessage { get; init; }
}
