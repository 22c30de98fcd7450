namespace Belvara.Core.Api.Invoker.State;

/// <summary>
///     The counts of an operation's tests.
/// </summary>
public class TestState
{
    public bool TestsSuccessful => FailedCount == 0;

    public int TotalCount { get; set; }

    public int FailedCount { get; set; }

    public int SuccessfulCount { get; set; }
}
