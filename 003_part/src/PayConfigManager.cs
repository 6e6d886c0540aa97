using System.Collections.Generic;

/// <summary>
/// The pay-config table "PayConfig" by pay id.
/// </summary>
public class PayConfigManager
{
    private const string CFG_NAME = "PayConfig";

    private static Dictionary<int, PayConfigItem> s_configs;

    /// <summary>
    /// An id missing from the table gives an item with no price.
    /// </summary>
    public static PayConfigItem getPayConfig(int id)
    {
        if (s_configs == null)
        {
            LoadConfig();
        }
        PayConfigItem item;
        if (!s_configs.TryGetValue(id, out item))
        {
            Log.e("no pay config : " + id);
            item = new PayConfigItem();
            item.payID = id;
        }
        return item;
    }

    private static void LoadConfig()
    {
        List<PayConfigItem> rows = new List<PayConfigItem>();
        FileUtil.loadConfig<List<PayConfigItem>>(CFG_NAME, ref rows, OnCfgReload);
        s_configs = new Dictionary<int, PayConfigItem>();
        foreach (PayConfigItem row in rows)
        {
            s_configs[row.payID] = row;
        }
    }

    private static void OnCfgReload(string cfgName)
    {
        LoadConfig();
    }
}
