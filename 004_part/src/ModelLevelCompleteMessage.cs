/*
 * Holds a level id and whether that level can be challenged, both set once in the constructor;
 * CompareTo orders instances by level id.
 */
using System;


public class ModelLevelCompleteMessage : IComparable
{
    int _levelID;
    bool _canChallenge;
    int _starNum;
    int _bestScore;

    public ModelLevelCompleteMessage(int levelID, bool canChallenge)
    {
        _levelID = levelID;
        _canChallenge = canChallenge;
    }

    public int CompareTo(object obj)
    {
        ModelLevelCompleteMessage diff = obj as ModelLevelCompleteMessage;
        if (diff == null) throw new NotImplementedException();

        // Sorting a list of these gives ascending level ids.
        return _levelID.CompareTo(diff.LevelID);
    }

    public int LevelID { get { return _levelID; } }
    public bool CanChallenge { get { return _canChallenge; } }
}
