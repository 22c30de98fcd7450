namespace Belvara.Core.Api.Invoker.State;

/// <summary>
///     The outcome of one operation's invocation, as the invoker fills it.
/// </summary>
public class OperationInvokerState
{
    public bool Success { get; set; }

    public TimeSpan? Duration { get; set; }

    public OperationStatus? OperationStatus { get; set; }

    public TestState TestState { get; set; } = new();
}
