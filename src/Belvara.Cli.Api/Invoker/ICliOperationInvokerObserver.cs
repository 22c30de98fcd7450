/*
 * Callbacks for a CLI invocation run: setup (whether collections are run), the start and the
 * completion or failure of each operation, the start and end of each collection, the end of all
 * invocations, and exceptions.
 */
using Belvara.Cli.Api.Exceptions;
using Belvara.Core.Api.Invoker.State;

namespace Belvara.Cli.Api.Invoker;

public interface ICliOperationInvokerObserver
{
    void Initialize(bool isCollection);

    void OperationInvocationStarting(string path);

    void OperationInvocationCompleted(OperationInvokerState state);

    void OperationInvocationFailed(string path, Exception exception);

    void AllInvocationsCompleted();

    void OnException(BelvaraCliException ex);

    void CollectionInvocationStarting(string path);

    void CollectionInvocationCompleted();
}
