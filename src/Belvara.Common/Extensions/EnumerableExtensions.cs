/*
 * Filters out null elements and types the result as non-nullable references.
 */
namespace Belvara.Common.Extensions;

public static class EnumerableExtensions
{
    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> source) where T : class
        => source.Where(x => x is not null)!;
}
