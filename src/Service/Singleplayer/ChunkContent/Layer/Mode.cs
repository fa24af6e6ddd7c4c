/*
 * An enum with three values: CoolWarm, HeatIce and Special.
 */
namespace Planet.Service.SinglePlayer.ChunkContent.Layer
{
    public enum Mode
    {
        CoolWarm,
        HeatIce,
        Special
    }
}
