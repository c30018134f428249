/*
 * Calls UserAuthAdminApiClient against an in-process host started by
 * WebApplicationFactory<Program>, so each request goes through real HTTP handling. xUnit creates a
 * new instance for each test, so each test gets its own factory and client, and Dispose shuts the
 * factory down. The assertions depend on accounts 1001, 1002 and 1003 that the host knows about,
 * and on id 9 being unknown.
 */
using Core.Portal.Chrome.Services;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Core.Portal.Chrome.Tests;

public sealed class UserAuthAdminApiClientTests : IDisposable
{
    private readonly WebApplicationFactory<Program> server = new();
    private readonly UserAuthAdminApiClient client;

    public UserAuthAdminApiClientTests() => client = new UserAuthAdminApiClient(server.CreateClient());

    public void Dispose() => server.Dispose();

    [Fact]
    public async Task LinkedProvidersAreReadLinkedAndUnlinked()
    {
        // Account 1001 starts with a password and a Google link, and has no Apple link.
        var providers = await client.GetLinkedProvidersAsync(1001);
        Assert.Equal(("ada@example.test", true, true, false, "ada.lovelace@gmail.test"),
            (providers!.EmailAddress, providers.HasLocalPassword, providers.IsGoogleLinked, providers.IsAppleLinked, providers.GoogleLinkedEmail));

        // Linking Apple records the supplied email, which later reads show as AppleLinkedEmail.
        var linked = await client.LinkProviderAsync(1001, "apple", new() { EmailAddress = "ada@icloud.test" });
        Assert.Equal((true, null), (linked.Success, linked.ErrorMessage));
        Assert.Equal("ada@icloud.test", (await client.GetLinkedProvidersAsync(1001))!.AppleLinkedEmail);
        var again = await client.LinkProviderAsync(1001, "google", new());
        // Linking a provider that is already linked fails with a readable message instead of an
        // exception.
        Assert.Equal((false, "Google is already linked."), (again.Success, again.ErrorMessage));

        Assert.True((await client.UnlinkProviderAsync(1001, "google")).Success);
        Assert.False((await client.GetLinkedProvidersAsync(1001))!.IsGoogleLinked);
        // Account 1002 must not lose its last sign-in method.
        Assert.Equal("The account's last way to sign in can't be unlinked.", (await client.UnlinkProviderAsync(1002, "apple")).ErrorMessage);

        var unknown = await client.UnlinkProviderAsync(9, "google");
        // An unknown account fails with no message, and reading it returns null.
        Assert.Equal((false, null), (unknown.Success, unknown.ErrorMessage));
        Assert.Null(await client.GetLinkedProvidersAsync(9));
    }

    [Fact]
    public async Task PasswordResetsAreStartedReadAndInvalidated()
    {
        // Enabling a password with sendResetEmail true creates a pending plain reset for the
        // account's email.
        var enabled = await client.EnableLocalPasswordAsync(1002, sendResetEmail: true);
        Assert.Equal((true, true), (enabled!.HasLocalPassword, enabled.ResetEmailSent));
        var reset = await client.GetActivePasswordResetStateAsync(1002);
        Assert.Equal((true, false, "grace@example.test"), (reset!.HasPendingPasswordReset, reset.IsLinkRecovery, reset.DeliveryEmailAddress));
        Assert.True(reset.ExpiresAtUtc > reset.CreatedDateTimeUtc);
        // Invalidation reports how many resets it cleared, so a second call returns 0.
        Assert.Equal(1, (await client.InvalidatePasswordResetAsync(1002))!.InvalidatedCount);
        Assert.Equal(0, (await client.InvalidatePasswordResetAsync(1002))!.InvalidatedCount);
        Assert.False((await client.GetActivePasswordResetStateAsync(1002))!.HasPendingPasswordReset);
        // Account 1003 gets no reset email, even though one was requested.
        Assert.False((await client.EnableLocalPasswordAsync(1003, sendResetEmail: true))!.ResetEmailSent);
        Assert.False((await client.EnableLocalPasswordAsync(1001, sendResetEmail: false))!.ResetEmailSent);
        Assert.False((await client.GetActivePasswordResetStateAsync(1001))!.HasPendingPasswordReset);

        // A reset requested by email for 1001 becomes pending. A blank or unknown email returns
        // false.
        Assert.True(await client.RequestPasswordResetAsync("ada@example.test"));
        Assert.True((await client.GetActivePasswordResetStateAsync(1001))!.HasPendingPasswordReset);
        Assert.False(await client.RequestPasswordResetAsync(" "));
        Assert.False(await client.RequestPasswordResetAsync("nobody@example.test"));

        // External login recovery creates a link-recovery reset with the provider's key and
        // display name. An unsupported provider key is rejected.
        Assert.True(await client.RequestExternalLoginRecoveryAsync(new() { EmailAddress = "grace@example.test", ProviderKey = "google" }));
        var recovery = await client.GetActivePasswordResetStateAsync(1002);
        Assert.Equal((true, "google", "Google"), (recovery!.IsLinkRecovery, recovery.ProviderKey, recovery.ProviderDisplayName));
        Assert.False(await client.RequestExternalLoginRecoveryAsync(new() { EmailAddress = "grace@example.test", ProviderKey = "github" }));

        // Every per-account call returns null for an unknown id.
        Assert.Null(await client.EnableLocalPasswordAsync(9, true));
        Assert.Null(await client.InvalidatePasswordResetAsync(9));
        Assert.Null(await client.GetActivePasswordResetStateAsync(9));
    }
}
