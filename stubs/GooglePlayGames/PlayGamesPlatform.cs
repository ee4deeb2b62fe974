// Stand-in for the Google Play Games plug-in (not a rebuild): Activate makes it the platform that
// UnityEngine.Social talks to; here Social signs in as a local player.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool Activated { get; private set; }
        public static void Activate() { Activated = true; }
    }
}
