// Stand-in for Google Play Games sign-in (GooglePlayGames) and the Social API that it answers: no account and
// no server. An achievement's progress is printed and answered with success.
namespace GooglePlayGames
{
    public class PlayGamesPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
        {
            System.Console.WriteLine("achievement " + achievementID + " " + progress);
            callback(true);
        }
    }
}
