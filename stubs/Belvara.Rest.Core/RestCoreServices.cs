// Stand-in for the Belvara REST core, the engine that invokes REST operations. That engine is not
// part of this code and nothing here resolves a service from it, so this adds nothing and returns
// the collection it was given.
using Microsoft.Extensions.DependencyInjection;

namespace Belvara.Rest.Core;

public static class RestCoreServices
{
    public static IServiceCollection AddBelvaraRestCore(this IServiceCollection services) => services;
}
