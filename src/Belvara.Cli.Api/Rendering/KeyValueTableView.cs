/*
 * Builds a two-column table view from key/value pairs. The column headers are empty, so only the
 * rows show.
 */
using System.CommandLine.Rendering;
using System.CommandLine.Rendering.Views;

namespace Belvara.Cli.Api.Rendering;

public static class KeyValueTableView
{
    public static TableView<(TKey key, TValue value)> Create<TKey, TValue>(
        IReadOnlyList<(TKey key, TValue value)> items)
    {
        var keyValueTable = new TableView<(TKey key, TValue value)> { Items = items };

        // Keys become the first column and values the second.
        keyValueTable.AddColumn(f => f.key, new ContentView(string.Empty));
        keyValueTable.AddColumn(f => f.value, new ContentView(string.Empty));

        return keyValueTable;
    }
}
