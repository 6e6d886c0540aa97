/// <summary>
/// One file of the update list. version is the server's, downloadVer the one in the tmp folder and
/// localVer the one in use; a negative localVer asks for the local copy to be deleted.
/// </summary>
public class UpdateItem
{
    public int id;
    public string fileName;
    public ConfigType type;
    public int version;
    public int localVer;
    public int downloadVer;
    public string url;

    /// <summary>
    /// Cleans the names read from the list, so a missing name or address reads as empty.
    /// </summary>
    public void Init()
    {
        fileName = fileName == null ? "" : fileName.Trim();
        url = url == null ? "" : url.Trim();
    }
}
