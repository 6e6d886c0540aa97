/*
 * Data record holding an ID, an onlyOne flag, a speaks string and an integer list.
 */
using System.Collections.Generic;

public class SpeakModelLevel
{
    public int ID;
    public bool onlyOne;
    public string speaks;
    public List<int> speaksList;
}
