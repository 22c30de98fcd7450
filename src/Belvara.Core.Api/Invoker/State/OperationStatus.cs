namespace Belvara.Core.Api.Invoker.State;

/// <summary>
///     The status an operation ended with, such as an HTTP or gRPC status.
/// </summary>
public class OperationStatus
{
    public int Code { get; set; }

    public string StatusName { get; set; } = string.Empty;

    public string? DetailMessage { get; set; }
}
