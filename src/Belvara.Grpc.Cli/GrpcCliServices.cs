/*
 * Registers the CLI's dependency-injection services by delegating entirely to the core gRPC
 * registration and returning its result.
 */
using Microsoft.Extensions.DependencyInjection;
using Belvara.Grpc.Core;

namespace Belvara.Grpc.Cli;

public static class GrpcCliServices
{
    public static IServiceCollection AddBelvaraGrpcCli(
        this IServiceCollection services)
    {
        return services.AddBelvaraGrpcCore();
    }
}
