/// <summary>
/// Spawnable kinds grouped as the comments label them: collectables, jump traps, rolling traps,
/// then further named items. Implicit values run from Shikuai1 = 0 to NPC小人 = 53, so the explicit
/// 障碍物 = 54 follows without a gap. 障碍物 to Fish are fixed at 54 to 60, and BrokenLineSpawnType
/// relies on 54 and 55.
/// </summary>
public enum SpawnType
{
    // 收集物
    Shikuai1,
    Shikuai2,
    Shikuai3,
    Tiaotai,
    Gold,

    // 跳跃陷阱
    Gudingpxie,
    Qiqiuzhadan,
    Lansedaxiang,
    Xiaomatou,
    Yidongeyu,
    Gudingeyu,
    Xiaohuangya,
    Tiaochushuimianqingwa,
    Yuwang,
    Shuilei,
    Yuqun,
    Fumu,
    Xinbiao,
    Shandongyanshi1,
    Shandongyanshi2,
    Shizhu1,
    Shizhu2,
    Zhongrushi,
    Gudingshirenyu,
    Daijiqingwa,
    Shirenhua1,
    Piaofumuban,
    Haitun,
    Shirenhua2,
    ShaYuTou,
    HaitunTou,

    // 滚动陷阱
    HuidongPanxie,
    HuidongEyu,
    YidongShirenyu,
    YidongShirenyuHong,
    YidongShirenyuLan,
    Boss1,

    上跳石头,

    下滑单道木牌,
    下滑双道木牌,
    下滑三道木牌,
    下滑树,
    大渔网,
    大石头1,
    大石头2,
    小石头门,
    大石头门,
    木桶,
    加速带,
    单道障碍树,
    单道上走树,
    三道下滑树,
    汉堡,
    NPC小人,

    障碍物 = 54,
    收集物 = 55,
    道具 = 56,
    Num = 57,
    道具赛道具 = 58,

    小怪 = 59,
    Fish = 60,
}
