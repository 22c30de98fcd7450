/*
 * Drives a ResultConsumer that writes to a TestConsole through the observer calls, then checks
 * what it prints and the exception it raises at the end. Each test gets a fresh console and
 * consumer, since xUnit creates the class once per test.
 */
using System.CommandLine.IO;
using Belvara.Cli.Api.Exceptions;
using Belvara.Cli.Api.Invoker;
using Belvara.Common;
using Belvara.Core.Api.Invoker.State;
using Xunit;

namespace Belvara.Cli.Tests;

public class ResultConsumerTests
{
    private readonly TestConsole _console = new();
    private readonly ResultConsumer _consumer;

    public ResultConsumerTests() => _consumer = new ResultConsumer(_console);

    /// <summary>
    /// Success is true only when no test failed.
    /// </summary>
    private static OperationInvokerState TestedState(int succeeded, int failed) => new()
    {
        Success = failed == 0,
        TestState = new TestState { TotalCount = succeeded + failed, SuccessfulCount = succeeded, FailedCount = failed }
    };

    [Fact]
    public void RunPrintsOutcomesAndEndsWithTestsFailed()
    {
        var passing = TestedState(1, 0);
        passing.Duration = TimeSpan.FromMilliseconds(850);
        passing.OperationStatus = new OperationStatus { Code = 200, StatusName = "OK" };

        _consumer.OperationInvocationStarting("a");
        _consumer.OperationInvocationCompleted(passing);
        _consumer.OperationInvocationStarting("b");
        _consumer.OperationInvocationCompleted(TestedState(1, 1));
        var ex = Assert.Throws<BelvaraCliException>(_consumer.AllInvocationsCompleted);

        Assert.Equal(ExitCodes.TestsFailed, ex.CliExitCode);
        // Tests are summed over both operations: 1 + 2 = 3 in all, and 1 + 1 = 2 succeeded.
        Assert.Equal($"2 of 3 tests succeeded, 1 failed{Environment.NewLine}1 of 2 operations failed", ex.Message);
        // 850 ms is under a second, so the duration prints as "850ms". The failed operation has no
        // status or duration, so only its outcome line appears.
        Assert.Equal(string.Join(Environment.NewLine, "[200] OK 850ms", "✓ Success", "",
            "✕ Operation failed because of test failures", ""), _console.Out.ToString());
    }

    [Fact]
    public void NothingRanTakesPrecedenceOverAnIncomingException()
    {
        // Completing with nothing invoked gives NoOperationsFound.
        Assert.Equal(ExitCodes.NoOperationsFound,
            Assert.Throws<BelvaraCliException>(_consumer.AllInvocationsCompleted).CliExitCode);

        _consumer.Initialize(true);
        var ex = Assert.Throws<BelvaraCliException>(() => _consumer.OnException(new BelvaraCliException("boom")));

        // After Initialize(true), the consumer's own NoCollectionsFound replaces the incoming
        // exception's exit code, and "boom" is appended as the last line.
        Assert.Equal(ExitCodes.NoCollectionsFound, ex.CliExitCode);
        Assert.EndsWith($"{Environment.NewLine}boom", ex.Message);
    }

    [Fact]
    public void FailedStatusAndFailuresWithOrWithoutAStartCountOneOperationEach()
    {
        _consumer.OperationInvocationStarting("a");
        // Success defaults to false, and because a DetailMessage is set, the status line shows it
        // instead of StatusName.
        _consumer.OperationInvocationCompleted(new OperationInvokerState
            { OperationStatus = new OperationStatus { Code = 500, StatusName = "Internal", DetailMessage = "db down" } });
        // b fails without a start and c fails after one; each counts once, so three of three
        // failed.
        _consumer.OperationInvocationFailed("b", new TimeoutException());
        _consumer.OperationInvocationStarting("c");
        _consumer.OperationInvocationFailed("c", new TimeoutException());
        var ex = Assert.Throws<BelvaraCliException>(_consumer.AllInvocationsCompleted);

        // No test ran, so the code is OperationsFailed rather than TestsFailed, and no test
        // summary appears.
        Assert.Equal(ExitCodes.OperationsFailed, ex.CliExitCode);
        Assert.Equal("3 of 3 operations failed", ex.Message);
        Assert.StartsWith($"[500] db down{Environment.NewLine}✕ Operation failed because of unsuccessful status code",
            _console.Out.ToString());
    }

    [Fact]
    public void CollectionSummariesCountEachCollectionAlone()
    {
        _consumer.CollectionInvocationStarting("first");
        _consumer.OperationInvocationStarting("a");
        _consumer.OperationInvocationCompleted(TestedState(1, 1));
        _consumer.CollectionInvocationCompleted();
        _consumer.CollectionInvocationStarting("second");
        _consumer.OperationInvocationStarting("b");
        _consumer.OperationInvocationCompleted(new OperationInvokerState { Success = true });
        _consumer.CollectionInvocationCompleted();
        _consumer.CollectionInvocationStarting("third");
        _consumer.CollectionInvocationCompleted();

        // Element 0 is the text before the first collection header, so elements 1 to 3 line up
        // with first, second and third.
        var collections = _console.Out.ToString()!.Split("Invoking collection ");
        Assert.EndsWith("Collection result:\n1 of 2 tests succeeded, 1 failed\n1 of 1 operations failed\n\n", collections[1]);
        Assert.EndsWith("Collection result:\nAll 1 operations completed successfully\n\n", collections[2]);
        // An empty collection ends with one newline instead of the blank line that follows the
        // others.
        Assert.EndsWith("Collection result:\nCollection contains no operation to invoke\n", collections[3]);
    }
}
