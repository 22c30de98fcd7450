using System.Globalization;

namespace Belvara.Common.Extensions;

public static class TimeSpanExtensions
{
    /// <summary>
    ///     A short form for people: milliseconds under a second, seconds under a minute, then
    ///     minutes and seconds.
    /// </summary>
    public static string ToHumanReadableString(this TimeSpan timeSpan)
    {
        if (timeSpan < TimeSpan.FromSeconds(1))
        {
            return string.Create(CultureInfo.InvariantCulture, $"{timeSpan.TotalMilliseconds:0}ms");
        }

        if (timeSpan < TimeSpan.FromMinutes(1))
        {
            return string.Create(CultureInfo.InvariantCulture, $"{timeSpan.TotalSeconds:0.##}s");
        }

        return $"{(int)timeSpan.TotalMinutes}m {timeSpan.Seconds}s";
    }
}
