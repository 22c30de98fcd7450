/*
 * Builds the gRPC CLI's services with ResultConsumer as the invoker observer and a local consumer
 * for Note messages. It then drives that observer through the calls an invoker makes for one
 * collection. The console and the observer come from one scope, and the note is routed through the
 * adapter whose key is the message type's name. Any BelvaraCliException becomes the error line and
 * the process exit code, including the one the observer raises when all invocations complete.
 */
using System.CommandLine;
using System.CommandLine.IO;
using Belvara.Cli.Api;
using Belvara.Cli.Api.Exceptions;
using Belvara.Cli.Api.Invoker;
using Belvara.Cli.Api.Rendering;
using Belvara.Core.Api.Invoker.State;
using Belvara.Data.Api.Models;
using Belvara.Grpc.Cli;
using Microsoft.Extensions.DependencyInjection;

// Composes the services as the gRPC CLI would and reports a run of one collection with two
// operations, the second of which fails a test, so the run ends with the TestsFailed exit code.
using var provider = new ServiceCollection()
    .AddBelvaraGrpcCli()
    .AddSingleton<IConsole, SystemConsole>()
    .AddCliOperationInvokerObserver<ResultConsumer>()
    .AddCliInvokerMessageConsumer<NoteConsumer, Note>()
    .BuildServiceProvider();
using var scope = provider.CreateScope();
var console = scope.ServiceProvider.GetRequiredService<IConsole>();
var observer = scope.ServiceProvider.GetRequiredService<ICliOperationInvokerObserver>();

// Prints a two-column header before the run starts, with each key padded to the length of the
// longest key.
console.AppendKeyValueTable(new[] { ("Client", "gRPC"), ("Collection", "greeter"), ("Operations", "2") });

try
{
    observer.Initialize(true);
    observer.CollectionInvocationStarting("greeter");
    observer.OperationInvocationStarting("greeter/SayHello");
    observer.OperationInvocationCompleted(Operation(true, 120, succeededTests: 2, failedTests: 0));
    observer.OperationInvocationStarting("greeter/SayGoodbye");
    observer.OperationInvocationCompleted(Operation(false, 1250, succeededTests: 1, failedTests: 1));
    // Single throws unless exactly one adapter has the key "Note"; that adapter passes the message
    // on to NoteConsumer.
    scope.ServiceProvider.GetServices<ICliInvokerMessageConsumerAdapter>()
        .Single(x => x.Key == nameof(Note))
        .Consume(new Note("greeter/SayGoodbye answered in English"));
    observer.CollectionInvocationCompleted();
    observer.AllInvocationsCompleted();
    // Reached only if AllInvocationsCompleted does not throw.
    return 0;
}
catch (BelvaraCliException ex)
{
    console.WriteErrorLine(ex.Message);
    return (int)ex.CliExitCode;
}

// Builds a completed operation; for the second call TotalCount is 1 + 1 = 2 and Success is false.
static OperationInvokerState Operation(bool success, int milliseconds, int succeededTests, int failedTests) => new()
{
    Success = success,
    Duration = TimeSpan.FromMilliseconds(milliseconds),
    OperationStatus = new OperationStatus { Code = 0, StatusName = "OK" },
    TestState = new TestState
        { TotalCount = succeededTests + failedTests, SuccessfulCount = succeededTests, FailedCount = failedTests }
};

internal class Note(string text) : InvokerMessage
{
    public string Text { get; } = text;
}

/// <summary>
///     The caller's own consumer: prints each note it is handed.
/// </summary>
internal class NoteConsumer(IConsole console) : ICliInvokerMessageConsumer<Note>
{
    public void Consume(Note message) => console.WriteLine($"Note: {message.Text}");
}
