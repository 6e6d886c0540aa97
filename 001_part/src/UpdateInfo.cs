using System.Collections.Generic;

/// <summary>
/// The update list "updateConfig{N}": the files to download and the groups that must all be
/// downloaded before any of them is swapped in.
/// </summary>
public class UpdateInfo
{
    public int version;
    public List<UpdeteGroup> groups;
    public List<UpdateItem> items;
}
