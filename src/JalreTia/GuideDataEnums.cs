/*
 * Enums for the player guide: the lifecycle state of a guide trigger, and the kind of guide step.
 * UIGameTitleCtrl compares a step's state with GDTS_Close to decide whether to request rank
 * changes.
 */
using UnityEngine;

namespace JalreTia
{
    //触发状态
    public enum GuideData_TriigerState
    {
        GDTS_Open = 0, //开启等待触发
        GDTS_Opening = 1,//己触发
        GDTS_Close = 2,//触发结束
        GDTS_Done = 3,//完成
        GDTS_Unknow = 4//未知
    }


    //步骤类型
    public enum GuideData_stepType
    {
        /// <summary>
        /// Only the first two members have explicit values; the rest count up from 1, so
        /// Type_targetscore is 4, Type_stargreen is 5 and Type_challengelevel2 is 30. Inserting a
        /// member in the middle shifts every later value.
        /// </summary>
        Type_null = 0,      //null
        Type_1and1 = 1,     //红球 1
        Type_2and2,         //绿球
        Type_3and3,         //蓝球
        Type_targetscore,   //目标分消除
        Type_stargreen,     //绿星 3
        Type_starred,       //红星
        Type_starblue,      //蓝星
        Type_starallopen,   //全开星星
        Type_targetbox,     //目标宝箱消除
        Type_targetcombo,   //目标连击
        Type_science2,      //推荐第一个科技
        Type_usepropAKQ,       //推荐道具
        Type_usepropAKQ2,      //推荐关卡 
        Type_usepropWMLM,
        Type_usepropWMLM2,   
        Type_usepropNCGS,
        Type_usepropNCGS2,
        Type_usepropNCF,
        Type_usepropNCF2,          
        Type_ranktotal,     //开启排行榜
        Type_rankopenprepare,
        Type_rankplay,
        Type_ranklocalaward,
        Type_ranklocalaward2,
        Type_rainbowand1,
        Type_rainbowandrainbow,
        Type_scienceex1,
        Type_scienceex2,
        Type_challengelevel1,//天空城
        Type_challengelevel2,
    }

}
