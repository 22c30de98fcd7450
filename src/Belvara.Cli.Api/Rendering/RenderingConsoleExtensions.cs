/*
 * Renders key/value pairs as a headerless two-column table by wrapping the table view in a stack
 * layout and appending it to the console.
 */
using System.CommandLine;
using System.CommandLine.Rendering;
using System.CommandLine.Rendering.Views;

namespace Belvara.Cli.Api.Rendering;

public static class RenderingConsoleExtensions
{
    public static void AppendKeyValueTable<TKey, TValue>(this IConsole console,
        IReadOnlyList<(TKey key, TValue value)> items)
        => System.CommandLine.Rendering.ConsoleExtensions.Append(console, new StackLayoutView
            { KeyValueTableView.Create(items) });
}
