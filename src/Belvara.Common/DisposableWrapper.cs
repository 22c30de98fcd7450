namespace Belvara.Common;

/// <summary>
///     Runs the given action when disposed.
/// </summary>
public class DisposableWrapper : IDisposable
{
    private readonly Action _dispose;

    public DisposableWrapper(Action dispose) => _dispose = dispose;

    public void Dispose() => _dispose();
}
