/*
 * Checks the console rendering helpers. Coloured writes go to a fake console that records the
 * process-wide foreground colour at each write, and the key-value table is checked against a
 * TestConsole's captured output.
 */
using System.CommandLine;
using System.CommandLine.IO;
using Belvara.Cli.Api.Rendering;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // the colour is process-wide

namespace Belvara.Cli.Tests;

public class ConsoleTests
{
    [Fact]
    public void ColouredWritesArePlainWhenRedirectedAndTheColourIsRestored()
    {
        // Starts from a known colour so that the redirected case and the final restore can both be
        // checked against Gray.
        Console.ForegroundColor = ConsoleColor.Gray;
        var terminal = new ColourConsole(false);
        var redirected = new ColourConsole(true);

        foreach (var console in new[] { terminal, redirected })
        {
            console.Write(ConsoleColor.Red, "a");
            console.WriteLine(ConsoleColor.Green, "b");
            console.WriteErrorLine("c");
        }

        var nl = Environment.NewLine;
        // On a terminal each call is one write in its own colour, and error lines are red;
        // redirected output keeps the starting colour.
        Assert.Equal($"Red:a Green:b{nl} error Red:c{nl}", string.Join(" ", terminal.Writes));
        Assert.Equal($"Gray:a Gray:b{nl} error Gray:c{nl}", string.Join(" ", redirected.Writes));
        Assert.Equal(ConsoleColor.Gray, Console.ForegroundColor);
    }

    [Fact]
    public void KeyValueTableAlignsKeysAndValuesInTwoColumns()
    {
        var console = new TestConsole();

        console.AppendKeyValueTable(new[] { ("Collection", "smoke"), ("Operations", "12"), ("Id", "7") });

        // Element 0, the text before the first newline, is skipped. Keys pad to ten characters
        // plus two spaces, and values pad to five, the length of "smoke".
        Assert.Equal(new[] { "Collection  smoke", "Operations  12   ", "Id          7    " },
            console.Out.ToString()!.Split('\n')[1..4]);
    }

    /// <summary>
    ///     Records the process-wide colour at each write.
    /// </summary>
    private sealed class ColourConsole(bool isOutputRedirected) : IConsole, IStandardStreamWriter
    {
        public List<string> Writes { get; } = [];

        public void Write(string? value) => Writes.Add($"{Console.ForegroundColor}:{value}");

        public IStandardStreamWriter Out => this;

        /// <summary>
        /// Each access makes a new writer, but all of them share Writes, so error output lands in
        /// order with the rest.
        /// </summary>
        public IStandardStreamWriter Error => new ErrorStream(Writes);

        public bool IsOutputRedirected => isOutputRedirected;

        public bool IsErrorRedirected => isOutputRedirected;

        public bool IsInputRedirected => false;
    }

    private sealed class ErrorStream(List<string> writes) : IStandardStreamWriter
    {
        public void Write(string? value) => writes.Add($"error {Console.ForegroundColor}:{value}");
    }
}
