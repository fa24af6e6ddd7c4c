#if !PLANETCRAFT && !UNDERGROUND


public class PlatformDependentConstants
{
    /// <summary>
    /// For rate popup and dialog
    /// </summary>
    public const string RateLink = "market://details?id=com.example.cubes&reviewId=0";

    /// <summary>
    /// For update dialog
    /// </summary>
    public const string UpdateLinkAtStore = "market://details?id=com.example.cubes";

    public const string MarketName = "GooglePlay";

    public const string MarketNameDisplay = "Google Play";

    public const string Platform = "googleplay";

    public const string BundleId = "com.example.cubes";

    public const string MoreGamesLink = "market://search?q=pub:ExampleStudio";

    public const string RecoveryEmail = "recovery@mail.example";

    public const string RecoveryEmailPassword = "RECOVERY_EMAIL_PASSWORD";

    public const string GameName = "Planet of Cubes";

    public static readonly bool IsPlanetCraft;

    public static readonly bool IsUnderground;

    public static readonly bool StoreEnabled = true;

    public const string FlurryKey = "YOUR_FLURRY_API_KEY";

    public const string PublicKeyOrSku = @"YOUR_GOOGLE_PLAY_LICENSE_KEY";

    public static class Links
    {
        public const string Facebook = "https://social.example/cubes-game";

        public const string Everyplay = "https://video.example/cubes-game/home";

        public const string Forum = "";

        public const string PrivacyPolicy = "http://studio.example/privacy_policy.html";

        public const string SupportLink = "";

        public const string ContactSupportLink = "http://support.example/content/support-form?platform=googleplay";

        public const string Twitter = "https://microblog.example/cubes_game";

        public const string Updates = "";

        public const string Videos = "https://channel.example/cubes-game";

        public const string WebSite = "";

        public const string Wiki = "http://wiki.example/wiki/Cubes_Wiki";
    }
}

#endif
