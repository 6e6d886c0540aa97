/*
 * Lists the sources that can open an egg, and bundles one source with its required item, fragment
 * id and count, and the entry page.
 */
using UnityEngine;

public enum OpenEggFrom
{
    Normal = 0,  //正常战斗
    Exchange_Pet, //进化台兑换宠物
    Evolue_Pet,   //进化授权
    Role_Fragment, //角色碎片
    Role_Upgrade_Fragment,
    Weapon_Page, //武器进化
}

public struct OpenEggParam
{
    public OpenEggFrom from;
    public int requireItemId;
    public int fragmentId;
    public int fragmentCout; //默认0
    public EnterPetFrom mFromPage;
}
