/*
 * Keeps one ModelLevelConfig loaded from the model_level_config file, created on the first
 * getInstance call.
 */
using UnityEngine;
using System;

[Serializable]
public class ModelLevelConfig
{
    public const int endLessPayConfigId = 31;
    public const int physicPayConfigId = 30;
    public const int physicAdd = 10;
    public static ModelLevelConfig instance;

    static void Init()
    {
        LoadModelLevelCfg();
    }


    /// <summary>
    /// 加载配置信息
    /// </summary>
    static void LoadModelLevelCfg()
    {
        ModelLevelConfig cfg = new ModelLevelConfig();
        // Passes OnCfgUpgradeResult so that an update to this file loads it again; the result is
        // kept only when the loader leaves cfg non-null.
        FileUtil.loadConfig<ModelLevelConfig>("model_level_config", ref cfg, OnCfgUpgradeResult);
        if (cfg != null)
        {
            instance = cfg;
        }
    }

    /// <summary>
    /// 加载资源完成回掉
    /// </summary>
    /// <param name="cfgName"></param>
    static void OnCfgUpgradeResult(string cfgName)
    {
        if (cfgName == "model_level_config")
        {
            LoadModelLevelCfg();
        }

    }


    public static ModelLevelConfig getInstance()
    {
        if (instance == null)
        {
            Init();
            // If loading leaves no instance, a default one is used, so callers never get null.
            if (instance == null)
            {
                instance = new ModelLevelConfig();
            }
        }
        return instance;
    }
}
