using System;

/// <summary>
/// One competition version of data/CompetitionConfigList: the items that play the big wheel for
/// free and how many of each a spin uses, as comma lists of the same length.
/// </summary>
[Serializable]
public class CompetitionConfig
{
    public int competition_id;
    public string freeitem_ids = "";
    public string freeitem_needNums = "";
}
