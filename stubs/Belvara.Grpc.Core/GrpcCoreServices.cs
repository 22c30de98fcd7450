// Stand-in for the Belvara gRPC core, the engine that invokes gRPC operations. That engine is not
// part of this code and nothing here resolves a service from it, so this adds nothing and returns
// the collection it was given.
using Microsoft.Extensions.DependencyInjection;

namespace Belvara.Grpc.Core;

public static class GrpcCoreServices
{
    public static IServiceCollection AddBelvaraGrpcCore(this IServiceCollection services) => services;
}
