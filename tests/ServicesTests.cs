/*
 * Checks the DI registration helpers. The observer is one instance per scope under both its
 * interface and its class. Message consumers get one adapter per message type, and that adapter
 * feeds every consumer of its type. The composition roots return the collection for chaining.
 */
using System.CommandLine;
using System.CommandLine.IO;
using Belvara.Cli.Api;
using Belvara.Cli.Api.Invoker;
using Belvara.Data.Api.Models;
using Belvara.Grpc.Cli;
using Belvara.Rest.Cli;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belvara.Cli.Tests;

public class ServicesTests
{
    [Fact]
    public void ObserverResolvesToOneInstancePerScope()
    {
        using var provider = new ServiceCollection()
            .AddSingleton<IConsole>(new TestConsole())
            .AddCliOperationInvokerObserver<ResultConsumer>()
            .BuildServiceProvider();
        using var scope = provider.CreateScope();
        using var otherScope = provider.CreateScope();

        var observer = scope.ServiceProvider.GetRequiredService<ICliOperationInvokerObserver>();

        // The interface resolves to the scope's ResultConsumer itself, not to a second instance.
        Assert.Same(scope.ServiceProvider.GetRequiredService<ResultConsumer>(), observer);
        // Another scope gets its own observer.
        Assert.NotSame(otherScope.ServiceProvider.GetRequiredService<ICliOperationInvokerObserver>(), observer);
    }

    [Fact]
    public void OneAdapterPerMessageTypeHandsTheMessageToItsConsumersOnly()
    {
        using var provider = new ServiceCollection()
            .AddCliInvokerMessageConsumer<PingConsumer, Ping>()
            .AddCliInvokerMessageConsumer<SecondPingConsumer, Ping>()
            .AddCliInvokerMessageConsumer<PongConsumer, Pong>()
            .BuildServiceProvider();
        using var scope = provider.CreateScope();
        // ToDictionary throws on a repeated key, so this also proves that the two Ping
        // registrations share one adapter.
        var adapters = scope.ServiceProvider.GetServices<ICliInvokerMessageConsumerAdapter>().ToDictionary(x => x.Key);
        var ping = new Ping();

        adapters[nameof(Ping)].Consume(ping);

        // The keys are the message type names.
        Assert.Equal(new[] { nameof(Ping), nameof(Pong) }, adapters.Keys.Order());
        Assert.Same(ping, Assert.Single(scope.ServiceProvider.GetRequiredService<PingConsumer>().Messages));
        Assert.Same(ping, Assert.Single(scope.ServiceProvider.GetRequiredService<SecondPingConsumer>().Messages));
        Assert.Empty(scope.ServiceProvider.GetRequiredService<PongConsumer>().Messages);
        // The Pong adapter casts the message to Pong, so a Ping fails with InvalidCastException.
        Assert.Throws<InvalidCastException>(() => adapters[nameof(Pong)].Consume(ping));
    }

    [Fact]
    public void CompositionRootsHandBackTheCollection()
    {
        var services = new ServiceCollection();

        // Both calls return the same collection object, so they can be chained.
        Assert.Same(services, services.AddBelvaraGrpcCli().AddBelvaraRestCli());
    }

    private sealed class Ping : InvokerMessage;

    private sealed class Pong : InvokerMessage;

    /// <summary>
    /// Records each message so a test can check which consumers received it and how often.
    /// </summary>
    private class RecordingConsumer<T> : ICliInvokerMessageConsumer<T> where T : InvokerMessage
    {
        public List<T> Messages { get; } = [];

        public void Consume(T message) => Messages.Add(message);
    }

    private sealed class PingConsumer : RecordingConsumer<Ping>;

    private sealed class SecondPingConsumer : RecordingConsumer<Ping>;

    private sealed class PongConsumer : RecordingConsumer<Pong>;
}
