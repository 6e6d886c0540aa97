// Server stand-in for the rank server: scores and distances are sent to no server (one log line each), and the
// rank text asked for on death never comes back, as from an unreachable server.
public class RankManager
{
    public static RankManager instance = new RankManager();

    public void HandlePlayerScoreOnDie(System.Action<string> onRankText)
    {
        UnityEngine.Debug.Log("RankManager.HandlePlayerScoreOnDie: server unreachable");
    }

    public void HandlePlayerScoreOnGameOver(int score)
    {
        UnityEngine.Debug.Log("RankManager.HandlePlayerScoreOnGameOver " + score + ": server unreachable");
    }

    public void SaveDistance(int distance)
    {
        UnityEngine.Debug.Log("RankManager.SaveDistance " + distance + ": server unreachable");
    }
}
