/// <summary>
/// Declares the shared vocabulary the rest of the program passes around: two delegate shapes, enums
/// for pay buttons, panels, item IDs, deal reasons, game types and modes, ranks and pay entry
/// points, the pay-data interfaces, and the ModelConfig record. Many enums add alias members that
/// reuse an earlier value, so several names compare equal. Converting a number back to such an
/// enum, or calling ToString on it, may give any of the names that share the value. IManager
/// exposes a list of IPayData, and each IPayData also exposes its Item through IItemData.
/// </summary>
public delegate bool CallBack_Bool_V();
public delegate void CallBack_Void_I(int i);

public enum TypeButtonPay
{
    None,
    Unlock,
    Upgrade,
    Reborn,
    QuickUpgrade,
    QuickReborn,
    Revive,
    freeItemPay,
    junGong,
    BillPriceInDiamond,

    level = Upgrade,
    payItemInfo = Upgrade,

    /// <summary>
    /// Normal is pinned to BillPriceInDiamond + 1, which is 10, because None to BillPriceInDiamond
    /// count 0 to 9. Without the initializer, Normal would follow payItemInfo (2) and become 3,
    /// colliding with Reborn, and every later member would shift onto an existing value. Double
    /// through TypeButtonPay_Text then run 11 to 19.
    /// </summary>
    Normal = BillPriceInDiamond + 1,
    Double,
    NoLimit,
    IconPayButton,
    Common_Pay08,
    kPayCustom,
    Gold,
    Diamond,
    TypeRMB,
    TypeButtonPay_Text,

    /// <summary>
    /// These aliases come last, so they add names without moving any counted value: kPayUpgrade is
    /// 2, and TypeGold and TypeCoin are both 16.
    /// </summary>
    kPayUpgrade = Upgrade,
    TypeGold = Gold,
    TypeCoin = Gold,
    TypeDiamond = Diamond,
    diamond = Diamond,
}

public enum EPanelType
{
    Panel_Error,
    Panel_Game,
    Panel_UI,
    Panel_Constant,
    Result,
    Menu,
}

public enum UIType
{
    MapUI,
    RevivePanel,
    PrepareGamePanel,

    /// <summary>
    /// All three aliases equal PrepareGamePanel, which is 2, so a comparison against any of them
    /// matches the same panel.
    /// </summary>
    UIPrepareGame = PrepareGamePanel,
    MainPage = PrepareGamePanel,
    WeaponMenu = PrepareGamePanel,
}

public enum TypeSkill
{
    None,
    防护盾,
    鼻涕虫,
    点石成金,
    小兔子,
    动感光波,
    拾取或咬怪,
    双倍攻击,
}

public enum TypeLoad
{
    Intelligent,
    Manually,
}

// 倒计时显示方式
public enum TypeTimer
{
    Hours_Minuts_Seconds,
    Minuts_Seconds,
    Seconds,
}


/// <summary>
/// Every member has an explicit value, so reordering lines never changes an ID. Values sit in bands
/// with gaps, such as 51 to 60 for Suipian1 to Suipian10 and 100 to 104 for Role1 to Role5.
/// </summary>
public enum ItemIDCustom
{
    None = 0, Diamond = 1, Coin = 2, Shield = 3, DoubleCoin = 4,

    Pet_Skill = 11, Magnet = 20, RideShard = 21, PetXiaobai = 30, Pet1 = 31, Pet2 = 32, Pet3 = 33, Pet4 = 34, Pet5 = 35, PetGift = 40, PetMax = 49,

    Suipian1 = 51, Suipian2 = 52, Suipian3 = 53, Suipian4 = 54, Suipian5 = 55, Suipian6 = 56,
    Suipian7 = 57, Suipian8 = 58, Suipian9 = 59, Suipian10 = 60, PetNet = 70,
    Fish1 = 71, Fish2 = 72, Fish3 = 73, Fish4 = 74, Fish5 = 75, Fish6 = 76,
    Role1 = 100, Role2 = 101, Role3 = 102, Role4 = 103, Role5 = 104, RoleGift = 120, PennyGift = 121, Skill = 150,
    ToyCard1 = 201, ToyCard2 = 202, ToyCard3 = 203, ToyCard4 = 204,

    Physical = 240,

    Resurrect = 800, Lottery = 801, Free_Game = 802,
    
    VIP = 803, Level_Star = 804, 

    Car = 805, Boomb = 806, Grass = 807, Time = 808,

    Oil = 820,

    Equip_Start = 850, Skin_Start = 900, Rider_Start = 930, Snow_Board = 960,

    DoubleAttack = 1000, HpRecover = 1001, YiJiBiSha = 1002, PAOZHU = 1003,

    //旧转盘
    ReelStart = 1020,

    // - 碎片
    FragmentStart = 1040,
   
    WeaponStart = 1100, WeaponGift = 1140,

    GameLevel = 1150,
    Egg = 1160,

    /// <summary>
    /// Most members from here on are extra names for IDs already declared above: 张小杰 is 103 like
    /// Role4, and 红包炸弹 is 808 like Time. Only some, such as HorizonPhysical 241 and
    /// BallonTransportedPackage 809, add new values.
    /// </summary>
    张小杰 = 103,
    红包炸弹 = 808,
    点券 = 1, DIAMOND = 1,
    金币 = 2, COIN = 2, GoldCoin = 2,
    diamond = 1, dunpai = 3, FanbeiIcon = 4, dianciIcon = 20, Xiaobai = 30,
    Role_00 = 100, Prop_00 = 800,
    ROLE_ID_JIA = 100, GIFT_ID_ROLE = 120, VIP_ID = 803, GUN_ID_ = 1100,
    ChooseRole = 100, LifeIron = 3, LifeAttackGaint = 1000,
    TOY_CARD_1 = 201, TOY_CARD_2 = 202, TOY_CARD_3 = 203, TOY_CARD_4 = 204,
    Vip = 803,
    Null = 0,
    PHYSICAL = 240,
    MODEL_LEVEL = 1150,
    HorizonPhysical = 241,
    BallonTransportedPackage = 809,

    实物转盘消耗 = 300,

    在线领取奖励 = 3000,
    导演的礼物 = 3001,
    翻牌界面消耗 = 3002,
    重新录制 = 3003,
    玩家等级 = 3100,


    // 装扮
    Hat = 400,
    Backpack = 500,
    Collocation = 600,
    Package = 700,

    // 后期修改
    Fish = 1200,
    Ship = 1300,
    Companion = 1400,

    // 兑换券
    兑换券瓦努阿图 = 2000,
    兑换券加拿大 = 2001,
    兑换券澳大利亚 = 2002,
    兑换券斯里兰卡 = 2003,
    兑换券古巴 = 2004,
    兑换券泰国 = 2005,
    兑换券日本 = 2006,
    话费 = 2007,
    红包 = 2008,
}

//货币兑换的类型
public enum DealReason
{
    /// <summary>
    /// Unlock through Intelligent count 0 to 4. The names below alias them, with Default equal to
    /// Intelligent (4), while FreeFlag and NoticeMeFlag sit apart at 100 and 101.
    /// </summary>
    Unlock,
    Upgrade,
    QuickUpgrade,

    Other,
    Intelligent,

    BUY = Unlock,
    unlock = Unlock,
    Get = Unlock,
    NormalBean = Unlock,
    upgrade = Upgrade,
    normalUpgrade = Upgrade,
    quickUpgrade = QuickUpgrade,
    Default = Intelligent,

    FreeFlag = 100,
    NoticeMeFlag = 101,
}
//货币的类型
public enum PayType
{
    /// <summary>
    /// Currency is 0 and None is 3, so default(PayType) is Currency, not None.
    /// </summary>
    Currency,
    Fragment,
    Money,
    None
}
public interface IItemData
{
    Item Iitem { get; }
}
public interface IManager
{
    System.Collections.Generic.List<IPayData> IData { get; }
    int ICurrentID { get; set; }
    System.Collections.Generic.List<int> ICurrentIDs { get; set; }
}

/// <summary>
/// Every IPayData also carries an Item through IItemData. dealSuccess receives a DealReason and a
/// target level, and getPayConfigIDUpgradeByLevel takes the level it is asked about.
/// </summary>
public interface IPayData : IItemData
{
    void dealSuccess(DealReason reason, int toLevel);
    int getPayConfigIDUnlock();
    int getPayConfigIDUpgradeByLevel(int level);
    int getPayConfigIDQuickReborn();
    int getPayConfigIDQuickUpgrade();
    int getMaxLevel();
    int getMinLevel();
    bool isGet();
    int getRebornMaxCount();
}
public interface IPropertyData
{
    int getPropertyDataByLevel(int level,int index);
}
// 游戏类型
public enum GameType
{
    /// <summary>
    /// 捕鱼赛 is -1, the only negative game type, and gr is another name for 普通比赛, which is 3.
    /// </summary>
    捕鱼赛 = -1,
    兑换券入口 = 0,
    话费赛 = 1,
    红包赛 = 2,
    普通比赛 = 3,

    gr = 普通比赛,
}

// 游戏模式
public enum GameModel
{
    普通模式,
    无尽模式,
    冒险模式,
    竞技场模式,
    话费模式,
    全明星模式,
    无尽模式特殊入口,

    /// <summary>
    /// The seven modes count 0 to 6. NORMAL, NormalMode, BattleField and COMMON are all 0, and
    /// ENDLESS, EndlessMode and Unlimited are all 1.
    /// </summary>
    NORMAL = 普通模式,
    NormalMode = 普通模式,
    BattleField = 普通模式,
    COMMON = 普通模式,
    ENDLESS = 无尽模式,
    EndlessMode = 无尽模式,
    Unlimited = 无尽模式,
}
// 关卡配置
public class ModelConfig
{
    public int ItemID;
    public string modelName;
    public int cachePoorNumber;
    public string decription;
}

//检测是否可能越界的坐标轴
public enum Axis
{
    /// <summary>
    /// The values 0, 1 and 2 match the component indexes of Unity's Vector3 indexer, and
    /// RightVector is another name for X.
    /// </summary>
    X = 0,
    Y = 1,
    Z = 2,
    RightVector = X,
}

//onGamePanel显示的人物位置
public enum GunPosType
{
    Main = 0,
    Side = 1,

    NULL = -1,
    MainWeapon = Main,
}

//携带人物的品级类型
public enum RoleRankType
{
    少尉 = 0,
    中尉 = 1,
    上尉 = 2,
    少校 = 3,
    中校 = 4,
    上校 = 5,
    少将 = 6,
    中将 = 7,
    上将 = 8,
}
//各种按钮打开的界面
public enum PayPosCustom
{
    /// <summary>
    /// Entry points are explicit numbers starting at -2, and no member has the value 0, so
    /// default(PayPosCustom) has no name.
    /// </summary>
    UnDefine = -2,
    None = -1,
    AD = 1,
    选人界面 = 2,
    武器界面 = 3,
    宠物界面 = 4,
    坐骑界面 = 5,
    换肤界面 = 6,
    选关界面 = 7,
    关前推送界面 = 8,
    结算推送界面 = 9,
    升级界面 = 10,
    游戏中升级界面 = 11,
    商店界面 = 12,
    十连抽界面 = 13,
    大转盘界面 = 14,
    VIP界面 = 15,
    运行界面 = 16,
    死亡复活界面 = 17,
    提升能力界面 = 18,
    账号升级界面 = 19,
    掉落礼包 = 20,
    大礼包界面 = 21,
    关卡结算界面 = 22,
    翻牌界面 = 23,
    结束重新开始游戏界面 = 24,
    装备界面 = 30,
    试衣间 = 31,
    在线奖励界面 = 32,
    热气球界面 = 33,
    船界面 = 34,
    全明星赛入口 = 35,
    导演的礼物界面 = 36,
    重走世界尽头入口 = 37,
    学习技能界面 = 38,
    实物转盘界面 = 39,
    重新录制 = 40,
    购买红包炸弹 = 41,
    装扮界面 = 42,
    帽子界面 = 43,
    背包界面 = 44,
    鱼界面 = 45,
    春日防卫队界面 = 46,
    春日防卫队升级界面 = 47,
    船升级界面 = 48,
    春日防卫队主界面 = 49,
    人物升级界面 = 50,
    推送界面 = 51,
    军衔界面 = 52,
    暂停界面 = 53,
    战前准备界面 = 54,
    失败界面 = 55,
    登陆奖励界面 = 56,
    战斗界面 = 57,
    GameBuySkillPanel = 58,
    GameBuyPetPanel = 59,
    GameBuyGunPanel = 60,
    RecommendGunPanelOnMap = 61,
    RoleGiftPanel = 62,
    GunGiftPanel = 63,
    PetGiftPanel = 64,
    PennyGiftPanel = 65,
    胜利界面 = 66,
    结算界面 = 67,
    首页 = 68,
    关卡详情界面 = 69,
    选人界面限时奖励按钮 = 70,
    选人界面幸运奖励按钮 = 71,

    PosVip = VIP界面,
    ONLINE = 在线奖励界面,
    /// <summary>
    /// Entry points added after aliases, such as 72, 80, 81 and 73 to 78, carry explicit values. An
    /// uninitialized member here would continue from the alias before it; after ONLINE (32) it
    /// would become 33 and collide with 热气球界面.
    /// </summary>
    PHYSICAL_BUY_PANEL = 72,

    kPayDefaultPos = 选人界面,
    kPayConsumeHallStore = 选人界面幸运奖励按钮,
    kPayConsumeHallTimeGift = 选人界面限时奖励按钮,
    YGunMainPage_PayFromItemIcon = 武器界面,
    PetMainPage = 宠物界面,
    YJJY_RowingUI_RowingPlayerRankRecommend = 军衔界面,
    YYDJ_RowingUI_RowingPrepareGame = 战前准备界面,
    YJJY_RowingUI_RowingPrepareGame = 战前准备界面,
    PayPosCustom_ListenPushCenter = 暂停界面,
    GameFailPanel = 失败界面,
    SHOP_SKILL = GameBuySkillPanel,
    BuyPetPanel = GameBuyPetPanel,
    GameGunBuyPanel = GameBuyGunPanel,
    GunBuySuccess = GameBuyGunPanel,
    GunGetCustom = RecommendGunPanelOnMap,
    LEVEL = 关卡结算界面,
    ENDLESS = 结算界面,
    levelIndoPage = 关卡详情界面,
    游戏内商店 = 运行界面,
    RoleUnlockTip = 80,
    BuyGoods = 81,

    INVALID = None,
    HighSoaring = VIP界面,
    UpgradeInGame = 游戏中升级界面,
    ResurrectUiResurrect = 死亡复活界面,
    PushPageResurrectUI = 推送界面,
    DieFrontReUpgrade = 推送界面,
    ACTIVITY_BUY_ITEM = 商店界面,
    pcPanel_storePanel = 商店界面,
    pcPanel_pennyGift = PennyGiftPanel,
    BackpackShow = 提升能力界面,
    backpack = 背包界面,
    背包 = 背包界面,
    帽子 = 帽子界面,
    大厅帽子按钮 = 帽子界面,
    宠物 = 宠物界面,
    装备 = 装备界面,
    FISH_UI = 鱼界面,
    fishermanWomanBuyAndSell = 鱼界面,
    p36 = 导演的礼物界面,
    BUY_CANNON = 73,
    msgBox = 74,
    进入捏脸界面 = 75,
    RowingUIRowingPayPanel = 76,
    lufei_gouxueguan = 77,
    lufei_jiesuogouxueguan = 78,
}
