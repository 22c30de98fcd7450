/*
 * Tracks operation and test counts as operations run, prints a status line for each operation, and
 * at the end turns failures into a CLI exception with a matching exit code. Each counter has a
 * run-wide copy and a per-collection copy. The collection copies are reset when a collection
 * starts and printed as a summary when it ends. The expected order is Initialize, then for each
 * operation a start followed by a completion or failure, and finally AllInvocationsCompleted or
 * OnException, either of which may throw.
 */
using System.CommandLine;
using Belvara.Cli.Api.Exceptions;
using Belvara.Cli.Api.Rendering;
using Belvara.Common;
using Belvara.Common.Extensions;
using Belvara.Core.Api.Invoker.State;

namespace Belvara.Cli.Api.Invoker;

public class ResultConsumer : ICliOperationInvokerObserver
{
    private readonly IConsole _console;
    /// <summary>
    /// True between an operation start and its completion or failure. A failure with no start
    /// before it is therefore still counted as one operation.
    /// </summary>
    private bool _hasOperationStarted;
    private int _succeededTestCount;
    private int _failedTestCount;
    private int _testCount;
    private int _operationsCount;
    private int _failedOperationCount;
    /// <summary>
    /// Collection-level copies of the counters above. They are reset in
    /// CollectionInvocationStarting, while the run totals keep adding up.
    /// </summary>
    private int _succeededTestCountCollection;
    private int _failedTestCountCollection;
    private int _testCountCollection;
    private int _operationsCountCollection;
    private int _failedOperationCountCollection;

    public ResultConsumer(IConsole console) => _console = console;

    public bool IsCollection { get; private set; }

    public void Initialize(bool isCollection) => IsCollection = isCollection;

    public void OperationInvocationStarting(string path)
    {
        _operationsCount++;
        _operationsCountCollection++;
        _hasOperationStarted = true;
    }

    public void OperationInvocationCompleted(OperationInvokerState state)
    {
        if (!state.Success)
        {
            _failedOperationCount++;
            _failedOperationCountCollection++;
        }

        WriteStatusCodeMessage(state);

        if (state.Success)
        {
            _console.WriteLine(ConsoleColor.Green, "✓ Success");
        }
        else
        {
            // When tests failed, the message blames the tests. A failed state whose tests all
            // passed is blamed on the status code.
            var message = !state.TestState.TestsSuccessful
                ? "Operation failed because of test failures"
                : "Operation failed because of unsuccessful status code";

            _console.WriteLine(ConsoleColor.Red, $"✕ {message}");
        }

        // Test counts are added whether or not the operation succeeded.
        _testCount += state.TestState.TotalCount;
        _testCountCollection += state.TestState.TotalCount;
        _failedTestCount += state.TestState.FailedCount;
        _failedTestCountCollection += state.TestState.FailedCount;
        _succeededTestCount += state.TestState.SuccessfulCount;
        _succeededTestCountCollection += state.TestState.SuccessfulCount;
        _hasOperationStarted = false;
    }

    public void OperationInvocationFailed(string path, Exception exception)
    {
        // If OperationInvocationStarting ran first, it has already counted this operation.
        // Counting here covers failures reported without a start, so each operation is counted
        // once.
        if (!_hasOperationStarted)
        {
            _operationsCount++;
            _operationsCountCollection++;
        }

        _failedOperationCount++;
        _failedOperationCountCollection++;
        _hasOperationStarted = false;
    }

    public void AllInvocationsCompleted() => ValidateResult();

    public void OnException(BelvaraCliException ex) => ValidateResult(ex);

    public void CollectionInvocationStarting(string path)
    {
        _console.WriteLine();
        _console.WriteLine($"Invoking collection {path}");
        _succeededTestCountCollection = 0;
        _failedTestCountCollection = 0;
        _testCountCollection = 0;
        _operationsCountCollection = 0;
        _failedOperationCountCollection = 0;
    }

    public void CollectionInvocationCompleted() => ValidateCollectionResult();

    private void WriteStatusCodeMessage(OperationInvokerState state)
    {
        if (state.OperationStatus is not null)
        {
            var color = state.Success ? ConsoleColor.Green : ConsoleColor.Red;
            var displayText = string.IsNullOrWhiteSpace(state.OperationStatus.DetailMessage)
                ? state.OperationStatus.StatusName
                : state.OperationStatus.DetailMessage;
            // N0 adds group separators and drops decimals. For example, code 404 with a blank
            // detail message prints [404] followed by the status name.
            var text = $"[{state.OperationStatus.Code:N0}] {displayText}";

            _console.Write(color, text);
        }

        if (state.Duration.HasValue)
        {
            // The duration goes on the same line as the status, and WriteLine below ends that
            // line.
            _console.Write(ConsoleColor.Cyan, $" {state.Duration.Value.ToHumanReadableString()}");
        }

        _console.WriteLine();
    }

    private void ValidateResult(BelvaraCliException? ex = null)
    {
        // Having no counted operations is an error in itself. Any given exception is merged after
        // it, so both messages appear and the exit code is NoCollectionsFound or
        // NoOperationsFound.
        if (_operationsCount == 0)
        {
            if (IsCollection)
            {
                throw BelvaraCliException.Merge(
                    new BelvaraCliException("No collections found to invoke or the collections do not contain any operations", ExitCodes.NoCollectionsFound), ex);
            }

            throw BelvaraCliException.Merge(
                new BelvaraCliException("No operations found to invoke", ExitCodes.NoOperationsFound), ex);
        }

        // The success line prints only when no exception was passed in.
        if (_testCount > 0 && _failedTestCount == 0 && ex is null)
        {
            _console.WriteLine();
            _console.WriteLine($"All {_testCount:N0} tests completed successfully");
        }

        // Test and operation failures are merged into ex in that order, so an incoming exception
        // keeps its exit code first. Example: with ex null, 2 of 10 tests failing and 1 of 4
        // operations failing throws "8 of 10 tests succeeded, 2 failed" and "1 of 4 operations
        // failed" with exit code TestsFailed.
        var hasError = false;

        if (_failedTestCount > 0)
        {
            ex = BelvaraCliException.Merge(ex,
                new BelvaraCliException($"{_succeededTestCount:N0} of {_testCount:N0} tests succeeded, {_failedTestCount:N0} failed",
                    ExitCodes.TestsFailed));

            hasError = true;
        }

        if (_failedOperationCount > 0)
        {
            ex = BelvaraCliException.Merge(ex,
                new BelvaraCliException($"{_failedOperationCount:N0} of {_operationsCount:N0} operations failed",
                    ExitCodes.OperationsFailed));

            hasError = true;
        }

        // An exception passed in from OnException without any counted failure leads to no throw
        // here.
        if (hasError)
        {
            // ReSharper disable once PossibleNullReferenceException
            throw ex;
        }
    }

    private void ValidateCollectionResult()
    {
        _console.WriteLine();
        _console.WriteLine("Collection result:");

        // An empty collection prints this line after the header, and unlike ValidateResult it
        // throws nothing.
        if (_operationsCountCollection == 0)
        {
            _console.WriteLine("Collection contains no operation to invoke");
        }

        if (_testCountCollection > 0 && _failedTestCountCollection == 0)
        {
            _console.WriteLine(ConsoleColor.Green, $"All {_testCountCollection:N0} tests completed successfully");
        }

        // The operation success line appears only when the collection ran no tests, because the
        // test line above covers collections that have tests.
        if (_testCountCollection == 0 && _failedOperationCountCollection == 0 && _operationsCountCollection > 0)
        {
            _console.WriteLine(ConsoleColor.Green,
                $"All {_operationsCountCollection:N0} operations completed successfully");
        }

        if (_failedTestCountCollection > 0)
        {
            _console.WriteLine(ConsoleColor.Red,
                $"{_succeededTestCountCollection:N0} of {_testCountCollection:N0} tests succeeded, {_failedTestCountCollection:N0} failed");
        }

        if (_failedOperationCountCollection > 0)
        {
            _console.WriteLine(ConsoleColor.Red,
                $"{_failedOperationCountCollection:N0} of {_operationsCountCollection:N0} operations failed");
        }
    }
}
