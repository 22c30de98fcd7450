/*
 * Passes a base InvokerMessage to every registered consumer of one concrete message type. The key
 * is the short name of that type, so an adapter can be picked to match a message. Consume casts
 * the message and calls each consumer in the order they were resolved.
 */
using Belvara.Data.Api.Models;
using Belvara.Infra.Api.Adapters;

namespace Belvara.Cli.Api.Invoker;

public class CliInvokerMessageConsumerAdapter<TInvokerMessage> : ICliInvokerMessageConsumerAdapter
    where TInvokerMessage : InvokerMessage
{
    private readonly ICliInvokerMessageConsumer<TInvokerMessage>[] _consumers;

    public CliInvokerMessageConsumerAdapter(IEnumerable<ICliInvokerMessageConsumer<TInvokerMessage>> consumers)
        => _consumers = consumers.ToArray();

    public Type InvokerMessageType { get; } = typeof(TInvokerMessage);

    public string Key => InvokerMessageType.Name;

    public void Consume(InvokerMessage message)
    {
        // A message of any other type makes this cast throw InvalidCastException.
        var invokerMessage = (TInvokerMessage)message;

        foreach (var consumer in _consumers)
        {
            consumer.Consume(invokerMessage);
        }
    }
}
