/*
 * Registers the appearance options and three scoped services; without a delegate the options keep
 * their property defaults, otherwise the delegate configures them when first resolved.
 */
namespace Core.Portal.Chrome.Services;

using Microsoft.Extensions.DependencyInjection;

public static class PortalAppearanceServiceCollectionExtensions
{
    /// <summary>Registers appearance services for portal host pages.</summary>
    public static IServiceCollection AddPortalAppearance(
        this IServiceCollection services,
        Action<PortalAppearanceOptions>? configure = null)
    {
        if (configure is null)
        {
            services.AddOptions<PortalAppearanceOptions>();
        }
        else
        {
            services.Configure(configure);
        }

        // Scoped lifetime means the coordinator gets the same appearance service instance as
        // components in that scope, sharing its flags and properties.
        services.AddScoped<PortalAppearanceService>();
        services.AddScoped<PortalPreferenceCoordinator>();
        services.AddScoped<PortalOverlayCoordinator>();
        return services;
    }
}
