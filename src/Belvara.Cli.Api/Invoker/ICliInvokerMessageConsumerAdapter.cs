/*
 * A non-generic adapter, keyed by string, that hands an invoker message to typed consumers.
 */
using Belvara.Data.Api.Models;
using Belvara.Infra.Api.Adapters;

namespace Belvara.Cli.Api.Invoker;

public interface ICliInvokerMessageConsumerAdapter : IAdapter<string>
{
    void Consume(InvokerMessage message);
}
