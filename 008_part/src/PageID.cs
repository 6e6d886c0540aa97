/// <summary>
/// Page identifiers with explicit values from 2 to 23; 3 and 14 are skipped, so the numbers are not
/// contiguous.
/// </summary>
public enum PageID
{
    选人界面 = 2,
    宠物界面 = 4,
    坐骑界面 = 5,
    变身界面 = 6,
    选关界面 = 7,
    关前推送界面 = 8,
    结算推送界面 = 9,
    升级界面 = 10,
    游戏中升级界面 = 11,
    商店界面 = 12,
    十连抽界面 = 13,
    VIP界面 = 15,
    运行界面 = 16,
    死亡复活界面 = 17,
    提升能力界面 = 18,
    待机界面 = 19,
    关卡描述界面 = 20,
    关卡结算界面 = 21,
    翻牌界面 = 22,
    PK赛界面 = 23
}
