namespace Belvara.Infra.Api.Adapters;

/// <summary>
///     An adapter found by its key.
/// </summary>
public interface IAdapter<out TKey>
{
    TKey Key { get; }
}
