/*
 * Holds inspector-assigned texts and images for an upgrade button: name, rank image, upgrade
 * state, and coin, diamond and fragment image/text pairs. It also holds fixed equip labels, and
 * PushTypeY's UpgradeUI and Compound alias Upgrade and Unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public enum PushTypeY
{
    None,
    Upgrade,
    Unlock,

    UpgradeUI = Upgrade,
    Compound = Unlock,
}
// 升级按钮相关文本及图片
public class UpgradeButtonConfig : MonoBehaviour {
    private const string m_roleEquipString = "可装备";
    private const string m_alreadyEquipString = "已装备";
    private const string m_equipString = "装备";  

    // 文本标签 人物名字
    public Text m_roleText;
    // 当前正在使用的人物品级图片
    public Image m_roleRankImage;
    // 升级状态
    public Text m_roleRankUpgradeStateText;

    // 货币类
    public Image m_coinImage;
    public Text m_coinText;

    public Image m_diamondImage;
    public Text m_diamondText;

    public Image m_fragmentImage;
    public Text m_fragmentText;
}
