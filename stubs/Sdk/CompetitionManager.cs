// Server stand-in for the competition server: a run's result is sent to no server; each submission is one
// log line.
public class CompetitionManager
{
    public static CompetitionManager Instance = new CompetitionManager();

    public void addCompetitionData(string competitionId, float score, float distance, float time)
    {
        UnityEngine.Debug.Log("CompetitionManager.addCompetitionData " + competitionId + " " + score + " " + distance + " " + time + ": server unreachable");
    }
}
