using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Belvara.Common.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    ///     Adds the implementation as scoped once, and the service as scoped, resolved from that
    ///     implementation, so both give one instance per scope.
    /// </summary>
    public static IServiceCollection AddForwardRefScoped<TService, TImplementation>(this IServiceCollection services)
        where TService : class
        where TImplementation : class, TService
    {
        services.TryAddScoped<TImplementation>();
        return services.AddScoped<TService>(sp => sp.GetRequiredService<TImplementation>());
    }
}
