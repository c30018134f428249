// Example host of Core.Portal.Chrome: a Blazor Web App (interactive server). ConfiguredSignIn below is a
// sign-in stand-in (a fixed signed-in user from appsettings.json); the preference store is kept in memory.
using System.Collections.Concurrent;
using System.Security.Claims;
using Core.Contracts;
using Core.Portal.Chrome.Example.Components;
using Core.Portal.Chrome.Services;
using Microsoft.AspNetCore.Components.Authorization;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddPortalAppearance();
builder.Services.AddSingleton<IPortalUserPreferencesStore, InMemoryPreferencesStore>();
builder.Services.AddScoped<AuthenticationStateProvider, ConfiguredSignIn>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();

/// <summary>The host's preference store, kept in memory for the example.</summary>
internal sealed class InMemoryPreferencesStore : IPortalUserPreferencesStore
{
    private readonly ConcurrentDictionary<string, UserPreferencesResponse> profiles = new();

    public Task<UserPreferencesResponse?> GetAsync(string userUid, CancellationToken cancellationToken) =>
        Task.FromResult(profiles.GetValueOrDefault(userUid));

    public Task SaveAsync(string userUid, UpdateUserPreferencesRequest request, CancellationToken cancellationToken)
    {
        profiles[userUid] = new UserPreferencesResponse
        {
            Theme = request.Theme,
            TextScale = request.TextScale,
            Density = request.Density,
            DisplayTimeZone = request.DisplayTimeZone,
            Language = request.Language,
            UpdatedAtUtc = DateTime.UtcNow.ToString("O")
        };
        return Task.CompletedTask;
    }
}

/// <summary>Sign-in stand-in: always the signed-in user whose claims the SignIn settings give.</summary>
internal sealed class ConfiguredSignIn(IConfiguration configuration) : AuthenticationStateProvider
{
    public override Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        var claims = configuration.GetSection("SignIn").GetChildren().Select(claim => new Claim(claim.Key, claim.Value ?? ""));
        return Task.FromResult(new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(claims, "example"))));
    }
}
