/*
 * Holds one rider's configuration fields, which RiderManager fills from XML records and indexes by
 * itemId. It implements IItemData and IPayData, and getRebornMaxCount reports zero.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Rider : IItemData, IPayData
{
    public const string c_tag = "rider";

    public int itemId;
    public int unlockPayItemId;
    public int quickPayItemId;
    public string gradeSpriteName;
    public string smallLogo;
    public string riderLevelIdStrs;
    //等级Id
    public List<int> riderLevelIds;
    public int skillId;
    public int useable;
    public int maxLevel;
    public int minLevel;
    public string strUpgradeCount;
    //进阶次数
    public List<int> upgradeCounts;
    public string upgradePayConfigId;
    public string additionId;
    public string desc;
    public string propertyInfosStr;
    public bool off = false;

    public int getRebornMaxCount()
    {
        return 0;
    }
}
