namespace Belvara.Data.Api.Models;

/// <summary>
///     The base class of the messages an invoker hands to its consumers.
/// </summary>
public abstract class InvokerMessage
{
}
