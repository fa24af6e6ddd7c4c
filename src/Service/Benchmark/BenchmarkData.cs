namespace Planet.Service.Benchmark
{
    /// <summary>
    /// One recorded benchmark entry: the bytes of one input event or one server message.
    /// </summary>
    public class BenchmarkData
    {
        public byte[] Buffer { get; set; }
    }
}
