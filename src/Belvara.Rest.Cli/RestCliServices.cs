/*
 * Registers the command-line tool's services by adding only the core library's registrations to
 * the collection.
 */
using Belvara.Rest.Core;
using Microsoft.Extensions.DependencyInjection;

namespace Belvara.Rest.Cli;

public static class RestCliServices
{
    public static IServiceCollection AddBelvaraRestCli(this IServiceCollection services)
    {
        return services.AddBelvaraRestCore();
    }
}
