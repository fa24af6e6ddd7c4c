/*
 * Tags benchmark data as input, server or chunk events, numbered 0, 1 and 2.
 */
namespace Planet.Service.Benchmark
{
    public enum BenchmarkDataType
    {
        InputEvent = 0,
        ServerEvent,
        ChunkEvents
    }
}
