/*
 * Names biome kinds with explicit integer values that are not contiguous.
 */
namespace Planet.Scripts.Enums
{
    public enum BiomeType
    {
        /// <summary>
        /// The values have gaps, such as 8 to 11, 14 to 15 and 40 to 128. Renumbering or inserting
        /// members would change how any stored or received integer maps to a biome.
        /// </summary>
        Ocean = 0,
        Plains = 1,
        Desert = 2,
        ExtremeHill = 3,
        Forest = 4,
        Taiga = 5,
        Swamp = 6,
        River = 7,
        IcePlains = 12, /* unused  */
        IceMountains = 13, /* unused */
        Beach = 16,
        DesertHills = 17,
        ForestHills = 18,
        TaigaHills = 19,
        ExtremeJungleHills = 20, /* difference between 18,19 & 20 is the hight */
        Jungle = 21,
        JungleHills = 22,
        JungleEdge = 23,
        DeepOcean = 24,
        StoneBeach = 25,
        ColdBeach = 26,
        BirchForest = 27,
        BirchForestHills = 28,
        RoofedForest = 29, /* este de aca hacia abajo tienen nuevos */
        ColdTaiga = 30,
        ColdTaigaHills = 31,
        MegaTaiga = 32,
        MegaTaigaHills = 33,
        ExtremeHillPlus = 34,
        Savanna = 35,
        Plateau = 36,
        Mesa = 37,
        MesaPlateauF = 38,
        MesaPlateau = 39, /* hasta aca, estos son del 2016 */

        /// <summary>
        /// A second block starts here at 129. Its members are not consecutive either: for example,
        /// 134 is followed by 140 and then 149.
        /// </summary>
        SunflowerPlains = 129,
        DesertM = 130,
        ExtremeHillM = 131,
        FlowerForest = 132,
        TaigaM = 133,
        SwampM = 134,
        IcePlainsSpikes = 140, /* unused */
        JungleM = 149,
        JungleEdgeM = 151,
        BirchForestM = 155,
        BirchForestMHills = 156,
        RoofedForestM = 157,
        ColdTaigaM = 158,
        MegaSpurceTaiga = 160,
        MegaSpurceTaigaHills = 161,
        ExtremeHillPlusM = 162,
        SavannaM = 163,
        PlateauM = 164,
        MesaBryce = 165,
        MesaPlateauFM = 166,
        MesaPlateauM = 167
    }
}
