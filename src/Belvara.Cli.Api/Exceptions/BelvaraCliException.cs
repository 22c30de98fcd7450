/*
 * Defines a CLI exception that carries an exit code and a flag for showing help, and can combine
 * several such exceptions into one. Merge drops nulls and returns a lone exception unchanged.
 * Otherwise it joins the messages and localized messages with newlines, takes the first
 * exception's exit code, and shows help if any input asks for it.
 */
using Belvara.Common;
using Belvara.Common.Exceptions;
using Belvara.Common.Extensions;

namespace Belvara.Cli.Api.Exceptions;

/// <summary>
///     The exception for CLI.
/// </summary>
public class BelvaraCliException : BelvaraException
{
    /// <summary>
    /// The single-message form uses the same text as the localized message.
    /// </summary>
    public BelvaraCliException(string message, ExitCodes exitCode = ExitCodes.GeneralError, bool showHelp = false) :
        this(message, message, exitCode, showHelp)
    {
    }

    public BelvaraCliException(string message, string localizedMessage, ExitCodes exitCode = ExitCodes.GeneralError,
        bool showHelp = false) : base(message, localizedMessage)
    {
        CliExitCode = exitCode;
        ShowCliHelp = showHelp;
    }

    public ExitCodes CliExitCode { get; }

    public bool ShowCliHelp { get; }

    public static BelvaraCliException Merge(IEnumerable<BelvaraCliException> exceptions)
    {
        // Nulls are accepted so that callers can pass an optional exception. For example,
        // Merge(newEx, null) returns newEx itself.
        var nonNullExceptions = exceptions.WhereNotNull()
            .ToList();

        if (nonNullExceptions.Count == 1)
        {
            return nonNullExceptions[0];
        }

        // Example: merging a TestsFailed exception with an OperationsFailed one gives a two-line
        // message with exit code TestsFailed.
        return new BelvaraCliException(
            string.Join(Environment.NewLine, nonNullExceptions.Select(x => x.Message)),
            string.Join(Environment.NewLine, nonNullExceptions.Select(x => x.LocalizedMessage)),
            nonNullExceptions[0].CliExitCode,
            nonNullExceptions.Any(x => x.ShowCliHelp));
    }

    public static BelvaraCliException Merge(params BelvaraCliException[] exceptions) => Merge((IEnumerable<BelvaraCliException>)exceptions);
}
