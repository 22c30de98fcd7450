/*
 * Registers CLI invocation observers and typed invoker-message consumers as scoped services, both
 * through AddForwardRefScoped. For consumers, one generic adapter is added per message type and
 * also exposed as the non-generic adapter interface, so all consumers of that message type share a
 * single adapter.
 */
using Belvara.Cli.Api.Invoker;
using Belvara.Common.Extensions;
using Belvara.Data.Api.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

// ReSharper disable once CheckNamespace
namespace Belvara.Cli.Api;

/// <summary>
///     The services to add CLI outputs.
/// </summary>
public static class CliApiServices
{
    public static IServiceCollection AddCliOperationInvokerObserver<T>(this IServiceCollection services)
        where T : class, ICliOperationInvokerObserver => services.AddForwardRefScoped<ICliOperationInvokerObserver, T>();

    public static IServiceCollection AddCliInvokerMessageConsumer<TConsumer, TMessage>(this IServiceCollection services)
        where TConsumer : class, ICliInvokerMessageConsumer<TMessage>
        where TMessage : InvokerMessage
    {
        // Comparing the collection size before and after TryAddScoped shows whether the adapter
        // for TMessage is new. Skipping the interface registration for an existing adapter keeps
        // it from appearing twice when all adapters are resolved.
        var count = services.Count;

        services.TryAddScoped<CliInvokerMessageConsumerAdapter<TMessage>>();

        if (services.Count != count)
        {
            services.AddScoped<ICliInvokerMessageConsumerAdapter>(sp =>
                sp.GetRequiredService<CliInvokerMessageConsumerAdapter<TMessage>>());
        }

        return services.AddForwardRefScoped<ICliInvokerMessageConsumer<TMessage>, TConsumer>();
    }
}
