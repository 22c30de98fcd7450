namespace Belvara.Common;

/// <summary>
///     The process exit codes of the CLI.
/// </summary>
public enum ExitCodes
{
    GeneralError = 1,
    NoOperationsFound = 2,
    NoCollectionsFound = 3,
    TestsFailed = 4,
    OperationsFailed = 5
}
