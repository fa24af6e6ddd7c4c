/// <summary>
/// What names this build to the configuration and ads servers: the application and the store
/// platform it was made for.
/// </summary>
public static class PlanetBuildIdConstants
{
    public const string Identifier = PlatformDependentConstants.BundleId;

    public const string PlatformId = PlatformDependentConstants.Platform;
}
