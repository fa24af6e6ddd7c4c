/*
 * Immutable-from-outside timing record for a timed process, set in one Initialize call from an
 * active flag and start and end times.
 */
namespace Planet.Model.Entity.TileEntity
{
    public class FurnaceProcess
    {
        public FurnaceProcess() {}

        public bool IsActive { get; private set; }
        public long StartProcessTime { get; private set; }
        public long EndProcessTime { get; private set; }
        public long FullProcessTime { get; private set; }

        public void Initialize(bool isActive, long startProcessTime, long endProcessTime)
        {
            IsActive = isActive;
            StartProcessTime = startProcessTime;
            EndProcessTime = endProcessTime;
            // The duration is derived as end minus start; a start of 1000 and an end of 4000 give
            // 3000.
            FullProcessTime = EndProcessTime - StartProcessTime;
        }
    }
}
