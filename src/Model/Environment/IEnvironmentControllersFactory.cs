/*
 * Creates the environment controllers for clouds, sun, stars, moon, sky camera and weather, each
 * through its own method.
 */
using Planet.Controller.Environment;
using Planet.Tools;

namespace Planet.Model.Environment
{
    public interface IEnvironmentControllersFactory
    {
        ICloudsController CreateCloudsController();
        ISunController CreateSunController();
        IStarsController CreateStarsController();
        IMoonController CreateMoonController();
        ISkyCameraController CreateSkyCameraController();
        IWeatherController CreateWeatherController();
    }
}
