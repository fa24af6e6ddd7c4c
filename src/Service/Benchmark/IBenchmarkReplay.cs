/*
 * Replays benchmark data by returning the current input and server data lists and loading chunks
 * at given positions.
 */
namespace Planet.Service.Benchmark
{
    using System.Collections.Generic;
    using Planet.Tools.Map;

    public interface IBenchmarkReplay : IBenchmark
    {
        List<BenchmarkData> GetCurrentInputData();

        List<BenchmarkData> GetCurrentServerData();

        void LoadChunk(Vector2i position);
    }
}
