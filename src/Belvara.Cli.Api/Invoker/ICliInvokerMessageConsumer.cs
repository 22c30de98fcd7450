/*
 * Handles invoker messages of type T. Because T is contravariant, a consumer of a base type also
 * accepts derived messages.
 */
using Belvara.Data.Api.Models;

namespace Belvara.Cli.Api.Invoker;

public interface ICliInvokerMessageConsumer<in T> where T : InvokerMessage
{
    void Consume(T message);
}
