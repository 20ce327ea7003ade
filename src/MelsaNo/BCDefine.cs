/*
 * Game-wide enums for cell colour, number, attribute and state, asset bundle kind, battle pass
 * mode, check-in award type, account action and name change result.
 */
using UnityEngine;
namespace MelsaNo
{
    public enum ECellColor
    {
        /// <summary>
        /// Null is 0 and the rest count up, so Red is 1, Green 2 and Blue 3.
        /// </summary>
        ECell_Color_Null = 0,
        ECell_Color_Red,
        ECell_Color_Green,
        ECell_Color_Blue
    };

    public enum ECellNumber
    {
        ECell_Number_Null = 0,
        ECell_Number_one,
        ECell_Number_two,
        ECell_Number_star
    }

    public enum ECellAttribute
    {
        ECell_Attr_Null = 0,
        ECell_Attr_Disappear, 	//消失
        ECell_Attr_Upgrade,		//升级
        ECell_Attr_Rainbow,		//彩虹
    }

    //方格状态:正常、摇晃、出生
    public enum ECellState
    {
        ECell_Null = 0,
        ECell_Birthing,	//出生
        ECell_Normal,	//正常
        ECell_Sharking,	//摇晃
        ECell_Selected,	//被选中
    }

    //资源类型
    public enum EAssetBundleType
    {
        AB_null,        //null
        AB_Sound,       //声音
        AB_UIPrefab,    //UI界面
        /// <summary>
        /// Test bundles jump to 10001, away from the low values used by the real bundle kinds.
        /// </summary>
        AB_Test1 = 10001,   //测试
        AB_Test2 = 10002,
        AB_Test3 = 10003,
    }

    public enum EBattleScenePassType
    {
        /// <summary>
        /// Starting at 1 makes Destroystars 2, Combo 3 and Rank 4; no member has the value 0.
        /// </summary>
        BSPT_Classics = 1,	//经典
        BSPT_Destroystars,	//摧毁星星
        BSPT_Combo,			//连击
        BSPT_Rank,			//排行榜
    }

    //获取签到奖励类型
    public enum ECheckInAwardType
    { 
        /// <summary>
        /// UICheckInItem casts the server's int straight to this enum, so the numbers 1 to 6 must
        /// match what the server sends.
        /// </summary>
        AwardType_Null = 0,
        AwardType_Gold,         //1.金币
        AwardType_Diamond,      //2.灵力
        AwardType_addtime,      //3.动作版
        AwardType_perfectend,   //4.完美终结
        AwardType_warmplace,    //5.安慰奖
        AwardType_badman        //6.闹事的一般奖
    }

    //账号相关状态
    public enum ActionAccount
    {
        CAction_Auth = 0,
        SAction_Success = 1,
        SAction_Fail = 2,
    }

    /// <summary>
    /// Success is 1; the other results cover a name taken by someone else, a name that is too long,
    /// and no name given.
    /// </summary>
    public enum EChangeNameResult
    {
        ChgName_Null = 0,
        ChgName_Success = 1,
        ChgName_OtherHave = 2,
        ChgName_Toolong = 3,
        ChgName_None = 4
    }
}
