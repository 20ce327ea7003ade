/*
 * Shared UI definitions: a callback signature that takes a Unity object and a loop count, the
 * animation style a window can open with, and the numeric identifiers of every window.
 * WindowManager uses WindowType values to pick the window in calls such as OpenNewWindow and
 * CloseWindow.
 */
using UnityEngine;

namespace EvvaRo
{
    /// <summary>
    /// The int parameter carries a loop count along with the object being handled.
    /// </summary>
    public delegate void TaskDelegate(UnityEngine.Object obj, int nLoop);

    //窗口打开方式
    public enum WindowActionStyle
    {
        /// <summary>
        /// The title screen sets a window's style to None before calling Open, so that window opens
        /// with no animation.
        /// </summary>
        None = 0,
        Scale = 1,
        LeftToRight = 2,
    }

    //窗口类型
    public enum WindowType
    {
        /// <summary>
        /// Each member has an explicit value, so adding a new member does not renumber the existing
        /// ones.
        /// </summary>
        WindowTypeNull = 0,
        GameLogo = 1,
        GameTitle = 2,
        LevelPrepare = 3,
        LevelShow = 4,
        BattleSettle = 5,
        BattleFightShow = 6,
        BattleShowTime = 7,
        LevelShow_top = 8,
        LevelShow_bottom = 9,
        ScienceShow = 10,
        ShopShow = 11,
        BattleDisplayprops = 12,
        BattleTimeUp = 13,
        Main_GameSetting = 14,
        PropTap = 15,
        BattleSettle_failed = 16,
        BuyProp = 17,
        BuyPropResult = 18,
        MallGotGold = 19,
        MallGotDiamonld = 20,
        Main_GamePause = 21,
        BuyPropLife = 22,
        Ranklist = 23,
        HttpDoading = 24,
        RankPlayerInfo = 25,
        RankAwardLocalGroup = 26,
        RankAwardGlobleGroup = 27,
        SetName = 28,
        CheckIn = 29,
        UIGudeMain = 30,
        UIPassLevelAward = 31,
        UIToast = 32,
        UIEarthOpenMask = 33,
        UIRankAward = 34,
        UIRankShare = 35,
        UIRankAppQuit = 36,
        UILibao = 37,
        UIRankDown = 38,
        UIRankAwardDay = 39,
        UIRankRule = 40,
        UILibaoNew = 41,
        UIAboutGame = 42,
    }
}
