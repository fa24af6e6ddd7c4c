/*
 * Records raw byte payloads of server, user-input and chunk events; chunk events are also tagged
 * with their position.
 */
namespace Planet.Service.Benchmark
{
    using Planet.Tools.Map;

    public interface IBenchmarkRecord : IBenchmark
    {
        void RecordServerEvent(byte[] data);

        void RecordUserInputEvent(byte[] data);

        void RecordChunkDataEvent(byte[] data, Vector2i position);
    }
}
