// Stand-in for the auth admin API that Core.Portal.Chrome's UserAuthAdminApiClient calls.
// It keeps the accounts seeded from appsettings.json in memory and answers from their state.
// Run: dotnet run --project stubs/AuthAdminApi --urls http://127.0.0.1:5081
using Core.Contracts;

var builder = WebApplication.CreateBuilder(args);
var accounts = builder.Configuration.GetSection("Accounts").Get<List<Account>>() ?? [];
var providers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["google"] = "Google", ["apple"] = "Apple" };
var app = builder.Build();
var users = app.MapGroup("/api/core/auth/users");

IResult WithAccount(int id, Func<Account, IResult> handle)
{
    lock (accounts)
    {
        var account = accounts.FirstOrDefault(candidate => candidate.LegacyUserId == id);
        return account is null ? Results.NotFound() : handle(account);
    }
}

users.MapGet("/{id:int}/linked-providers", (int id) => WithAccount(id, account => Results.Ok(account.ToResponse())));

users.MapPost("/{id:int}/linked-providers/{providerKey}", (int id, string providerKey, UserLinkExternalProviderRequest request) =>
    WithAccount(id, account =>
    {
        if (!providers.TryGetValue(providerKey, out var provider))
        {
            return Results.BadRequest($"Unknown provider '{providerKey}'.");
        }

        if (account.Linked(providerKey) is not null)
        {
            return Results.BadRequest($"{provider} is already linked.");
        }

        account.LinkedProviders[providerKey.ToLowerInvariant()] = request.EmailAddress ?? account.EmailAddress ?? string.Empty;
        return Results.Ok(account.ToResponse());
    }));

users.MapDelete("/{id:int}/linked-providers/{providerKey}", (int id, string providerKey) =>
    WithAccount(id, account =>
    {
        if (account.Linked(providerKey) is null)
        {
            return Results.BadRequest($"'{providerKey}' is not linked.");
        }

        if (!account.HasLocalPassword && account.LinkedProviders.Count == 1)
        {
            return Results.BadRequest("The account's last way to sign in can't be unlinked.");
        }

        account.LinkedProviders.Remove(providerKey.ToLowerInvariant());
        return Results.Ok(account.ToResponse());
    }));

users.MapPost("/{id:int}/convert-to-mixed-mode", (int id, bool sendResetEmail) =>
    WithAccount(id, account =>
    {
        account.HasLocalPassword = true;
        var send = sendResetEmail && !string.IsNullOrWhiteSpace(account.EmailAddress);
        if (send)
        {
            account.StartReset(null, null);
        }

        return Results.Ok(new UserEnableLocalPasswordResult { HasLocalPassword = true, ResetEmailSent = send });
    }));

users.MapPost("/{id:int}/invalidate-password-reset", (int id) =>
    WithAccount(id, account =>
    {
        var invalidated = account.Reset is null ? 0 : 1;
        account.Reset = null;
        return Results.Ok(new UserResetInvalidationResult { InvalidatedCount = invalidated });
    }));

users.MapGet("/{id:int}/active-password-reset", (int id) =>
    WithAccount(id, account => Results.Ok(account.Reset ?? new UserActivePasswordResetState())));

users.MapPost("/request-password-reset", (string? emailAddress) =>
{
    if (string.IsNullOrWhiteSpace(emailAddress))
    {
        return Results.BadRequest("An email address is required.");
    }

    lock (accounts)
    {
        var account = accounts.FirstOrDefault(candidate => candidate.HasEmail(emailAddress));
        account?.StartReset(null, null);
        return account is null ? Results.NotFound() : Results.Ok();
    }
});

users.MapPost("/request-external-login-recovery", (UserExternalLoginRecoveryRequest request) =>
{
    lock (accounts)
    {
        var account = accounts.FirstOrDefault(candidate => candidate.HasEmail(request.EmailAddress));
        if (account is null || !providers.TryGetValue(request.ProviderKey, out var provider))
        {
            return Results.BadRequest("Unknown account or provider.");
        }

        account.StartReset(request.ProviderKey.ToLowerInvariant(), provider);
        return Results.Ok();
    }
});

app.Run();

internal sealed class Account
{
    public int LegacyUserId { get; set; }
    public string? EmailAddress { get; set; }
    public bool HasLocalPassword { get; set; }
    public Dictionary<string, string> LinkedProviders { get; set; } = new(StringComparer.OrdinalIgnoreCase);
    public UserActivePasswordResetState? Reset { get; set; }

    public string? Linked(string providerKey) => LinkedProviders.GetValueOrDefault(providerKey);

    public bool HasEmail(string emailAddress) =>
        string.Equals(EmailAddress, emailAddress.Trim(), StringComparison.OrdinalIgnoreCase);

    public void StartReset(string? providerKey, string? providerDisplayName)
    {
        var now = DateTime.UtcNow;
        Reset = new UserActivePasswordResetState
        {
            HasPendingPasswordReset = true,
            IsLinkRecovery = providerKey is not null,
            ProviderKey = providerKey,
            ProviderDisplayName = providerDisplayName,
            DeliveryEmailAddress = EmailAddress,
            CreatedDateTimeUtc = now,
            ExpiresAtUtc = now.AddHours(24)
        };
    }

    public UserLinkedProvidersResponse ToResponse() => new()
    {
        EmailAddress = EmailAddress,
        HasLocalPassword = HasLocalPassword,
        IsGoogleLinked = Linked("google") is not null,
        IsAppleLinked = Linked("apple") is not null,
        GoogleLinkedEmail = Linked("google"),
        AppleLinkedEmail = Linked("apple")
    };
}
