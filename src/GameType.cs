using UnityEngine;


/// <summary>
/// 消耗分类
/// </summary>
public enum CostType
{
    /// <summary>
    /// Numeric values are fixed, so code that stores or sends them by number keeps its meaning; new
    /// entries should take fresh numbers.
    /// </summary>
    lihongBao = 1,
    heCheng = 2,
    qiPang = 3,
    misson = 4,
    blockhongBao = 5,
    rewardZone = 6,

    rewardZone_Min = 7,
    rewardZone_Big = 8,
    bigGoldZone = 9,
    middleGoldZone = 10,
    miniGoldZone = 11,

    LevelUp = 12,
    TurnTable_Gold = 13,
    TurnTable_Coin = 14,
    OffLine = 15,
    signin = 16,
    MiniLevel = 17,
    BigLevel = 18,
    NewPlayer = 19
}

/// <summary>
/// 全局事件类
/// </summary>
public enum GMEventType
{
    AddBall,            //	创建小球
    WaitBall,           //	等待球
    ShootBall,          //	射球
    StuffBall,          //	压球
    DelBall,            //	火花爆炸炸掉小球
    SwitchCastOutItemData,//  切换出的小球的类型

    HideAllBall,             //隐藏场景上的所有球
    ShowAllBall,             //显示场景上的所有球

    SynthesisAni,       //	合成动画
    UpdateBottomBox,    //	刷新底部ui

    LevelTips_Over,     //关卡结束 提示动画
    LevelTips_Start,    //关卡开始 提示动画

    ShowRedPack,        //展现道具红包

    UnLock_Hecheng,     //解锁合成
    Illustarted_Complete,//图鉴完成

    wufuUpdate,

    ShowJiWufu,         //弹窗 集五福
}

public enum ShootState
{
    idle, //空闲
    stuff, //压球释放子弹
    shoot, //射球
}

/// <summary>
/// 打开的窗口类型
/// </summary>
public enum GameUIType{
    /// <summary>
    /// Values start at 1 and are passed to UIMgr.ShowUI, which finds the prefab by UIType.UIName;
    /// nothing stores the numbers.
    /// </summary>
    levelUp = 1,            //合成
    cashWindow = 2,         //钱包
    turnTable = 3,          //转盘
    levelCashOut = 4,       //升级提现
    Dividents = 5,          //分红
    RewardBox = 6,          //升级奖励
    AddLife = 7,            //加心
    Misson = 8,             //红包任务
    GetCost = 9,            //获得钱
    CashOut = 10,           //用游戏币提现
    walletData = 11,        //钱包 正在结算
    walletExplain = 12,     //钱包 规则说明
    Setting = 13,           //设置面板
    Illustrated = 14,       //图鉴
    OffLine = 15,           //离线奖励
    commonReward = 16,      //分红奖励通用界面
    signin = 17,            //签到界面
    LogOff = 18,            //注销账号
    passLevelTips = 19,     //通关提示
    lostLevelTips = 20,     //失败提示
    CashOutSuccess = 21,    //提现成功提示
    LevelStartTips = 22,    //关卡开始
    IllustratedTips = 23,   //图鉴完成提示
    commonTips = 24,        //通用提示
    passCost = 25,          //通关奖励红包
    ShowWufuReward = 26,    //获得奖励界面
    GetWufuReward = 27,     //点击光环拿奖励
    WufuTixian = 28,        //提现界面
    MaxSpread = 29,         //最大炫耀奖励
    MaxSpreadImg = 30,      //最大炫耀奖励
    FLHDImg = 31,           //福利活动界面
}

/// <summary>
/// Web view screen orientation, used by the web view inset callback signature.
/// </summary>
public enum UniWebViewOrientation
{
    Portrait,
    LandScape,
}

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

/// <summary>
/// Ad kinds starting at 1; keep the numbers fixed if they are stored or sent.
/// </summary>
public enum adType {
    Video = 1,
    Window = 2,
    Interstitial = 3,
    Banner = 4,
}

/// <summary>
/// Reward source shown in the common reward window; numbers start at 1.
/// </summary>
enum commonRewardType {
    SyntherisLevelUp = 1,
    BuildLevelUp = 2,
}
