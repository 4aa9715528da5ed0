// Stand-in for Google Play Games (GooglePlayGames, Com.Google.Android.Gms.Common.Api): a plain
// stand-in of the sign-in and achievements service. The player is signed in locally, with no
// server, and achievements are kept in memory as Unity's local platform keeps them. The types
// that only the game's own Play Games declarations name are declarations only.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : UnityEngine.SocialPlatforms.Local
    {
        static PlayGamesPlatform s_instance;
        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => s_instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = s_instance ?? (s_instance = new PlayGamesPlatform());
            return s_instance;
        }
    }

    public class PlayGamesLocalUser
    {
        public class PlayerStats { }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public enum CommonStatusCodes { Success }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public interface PendingResult<R> { }
    public class GoogleApiClient { }
}
