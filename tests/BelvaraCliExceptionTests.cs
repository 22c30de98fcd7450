/*
 * Checks how Merge combines several CLI exceptions into one.
 */
using Belvara.Cli.Api.Exceptions;
using Belvara.Common;
using Xunit;

namespace Belvara.Cli.Tests;

public class BelvaraCliExceptionTests
{
    [Fact]
    public void MergeDropsNullsAndJoinsTheRest()
    {
        var first = new BelvaraCliException("first", ExitCodes.TestsFailed);
        var second = new BelvaraCliException("second", "zweite", ExitCodes.OperationsFailed, showHelp: true);

        var merged = BelvaraCliException.Merge(new List<BelvaraCliException> { first, null!, second });

        // A single non-null exception among nulls comes back as the same instance.
        Assert.Same(first, BelvaraCliException.Merge(null!, first, null!));
        Assert.Equal($"first{Environment.NewLine}second", merged.Message);
        // Localized texts are joined as well; the first exception was built without one, yet it
        // still contributes "first".
        Assert.Equal($"first{Environment.NewLine}zweite", merged.LocalizedMessage);
        // The exit code comes from the first exception, and help is shown because the second one
        // asked for it.
        Assert.Equal(ExitCodes.TestsFailed, merged.CliExitCode);
        Assert.True(merged.ShowCliHelp);
    }
}
