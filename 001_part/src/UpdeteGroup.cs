/*
 * One group of the update list; groupIds starts as an empty list.
 */
using System.Collections.Generic;

public class UpdeteGroup
{
    public int groupId;
    public List<int> groupIds;

    public UpdeteGroup()
    {
        groupIds = new List<int>();
    }
}
