// Stand-in for the Google Play Games plug-in (sign-in service): activating it only says so; the
// sign-in itself is Social.localUser of the engine stand-in.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
            Debug.Log("Play Games platform active");
        }
    }
}
