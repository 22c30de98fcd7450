namespace Belvara.Common.Exceptions;

/// <summary>
///     The base exception, carrying a message for logs and one for users.
/// </summary>
public class BelvaraException : Exception
{
    public BelvaraException(string message, string localizedMessage) : base(message)
        => LocalizedMessage = localizedMessage;

    public string LocalizedMessage { get; }
}
