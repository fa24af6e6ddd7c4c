using Uniject.Interface;

namespace Planet.Service.UserInput.Benchmark
{
    /// <summary>
    /// Writes one kind of recorded input event for a benchmark; the record and replay services
    /// take each kind from a factory keyed by the event type.
    /// </summary>
    public interface IInputEventSerializer : IReleasable
    {
    }
}
