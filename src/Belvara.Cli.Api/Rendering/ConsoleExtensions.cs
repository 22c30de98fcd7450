/*
 * Adds colored and plain write helpers to System.CommandLine's IConsole. The color is set on the
 * process-wide System.Console foreground and restored when the returned handle is disposed, so
 * each using block limits the color change to one write. Redirected output is written without
 * color.
 */
using System.CommandLine;
using System.CommandLine.IO;
using Belvara.Common;

namespace Belvara.Cli.Api.Rendering;

public static class ConsoleExtensions
{
    /// <summary>
    /// Writes an empty line, which is just a newline, to the console's standard output.
    /// </summary>
    public static void WriteLine(this IConsole console)
        => console.Out.WriteLine(string.Empty);

    public static void Write(this IConsole console, ConsoleColor color, string text)
    {
        // When the output is redirected, for example piped to a file, the text is written without
        // a color change.
        if (console.IsOutputRedirected)
        {
            console.Write(text);
            return;
        }

        using (console.WithColor(color))
        {
            console.Write(text);
        }
    }

    public static void WriteLine(this IConsole console, ConsoleColor color, string text)
    {
        if (console.IsOutputRedirected)
        {
            console.WriteLine(text);
            return;
        }

        using (console.WithColor(color))
        {
            console.WriteLine(text);
        }
    }

    public static void WriteErrorLine(this IConsole console, string text)
        => WriteErrorLine(console, ConsoleColor.Red, text);

    public static void WriteErrorLine(this IConsole console, ConsoleColor color, string text)
    {
        if (console.IsOutputRedirected)
        {
            console.Error.WriteLine(text);
            return;
        }

        using (console.WithColor(color))
        {
            console.Error.WriteLine(text);
        }
    }

    /// <summary>
    /// The console argument is unused, and the color is set on System.Console. The previous color
    /// is captured before the change so that disposing the result restores it.
    /// </summary>
    public static IDisposable WithColor(this IConsole _, ConsoleColor color)
    {
        var previousForegroundColor = Console.ForegroundColor;
        Console.ForegroundColor = color;
        return new DisposableWrapper(() => Console.ForegroundColor = previousForegroundColor);
    }
}
