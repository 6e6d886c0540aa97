/*
 * Property attribute for fields or properties holding a display name, a save/load-button flag and
 * an enable flag.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class UniName : PropertyAttribute
{
    public string cnName = "";
    //是否显示存读key的按钮
    public bool showSaveLoadBtn = false;
    public bool enable = true;

    public UniName(string name, bool showSaveLoadBtn = false)
    {
        cnName = name;
        this.showSaveLoadBtn = showSaveLoadBtn;
    }
}
