/*
 * Start and finish contract shared by benchmark recording and replay, with an event for each and a
 * finished flag.
 */
namespace Planet.Service.Benchmark
{
    using System;

    public interface IBenchmark
    {
        bool IsFinish { get; }

        void Finish();

        void Start();

        event Action BenchmarkStart;

        event Action BenchmarkFinish;
    }
}
