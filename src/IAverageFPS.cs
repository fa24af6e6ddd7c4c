/// <summary>
/// Records the frame rate while a game runs and reports its average.
/// </summary>
public interface IAverageFPS
{
    void Reset();

    void Show();

    void StartRecord();

    void StopRecord();
}
