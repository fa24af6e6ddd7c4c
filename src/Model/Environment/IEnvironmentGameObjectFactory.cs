/*
 * Supplies cloud objects, built from a size, a density, an atlas and a volumetric flag, and also
 * supplies star objects.
 */
using Planet.Model.Atlas;
using Planet.View.Environment;

namespace Planet.Model.Environment
{
    public interface IEnvironmentGameObjectFactory
    {
        ICloudGameObject GetCloud(int cloudSize, float density, IAtlas atlas, bool volumetric);

        IStarGameObject GetStar();
    }
}
