/*
 * Introduces the Prop_perfectend item on the preparation screen for level 7. A BtnWantToFight
 * click on level 7, while the step is GDTS_Open and the item's lock info is non-zero, grants one
 * Prop_perfectend and opens the step. Opening the guide points the arrow at that prop's cell and
 * calls SetStepHaveDone. A BtnUseProp click, once the step is GDTS_Done, completes it.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;

namespace JalreTia
{
    public class GuideData_Condition_PropWMLM : GuideData_Condition
    {
        public GuideData_Condition_PropWMLM()
            : base()
        {
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (guide == null || step == null)
            {
                return;
            }

            // Stays null when either the LevelPrepare window or its UILevelPrepare component is
            // not found, and is passed on as null.
            Transform proObj = null;
            Window LevelPrepareWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelPrepare);
            if (LevelPrepareWin != null)
            {
                UILevelPrepare LevelPrepareCtr = LevelPrepareWin.gameObject.GetComponent<UILevelPrepare>();
                if (LevelPrepareCtr != null)
                {
                    proObj = LevelPrepareCtr.GetNeedGuideObjByType(EGamePropType.Prop_perfectend);
                }
            }
            guide.ArrowFollowPropCell(proObj);
            // The click handler can only complete the step from GDTS_Done, so it relies on the
            // state left by this call.
            SingletonMono<PlayerGuide>.Instance.SetStepHaveDone(step);
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            //关卡7,打开准备界面, 开始买道具
            if (iLevel == 7 && step.state == GuideData_TriigerState.GDTS_Open
               && typeBtn == GuidBtnType.BtnWantToFight && CxSingleton<PlayerInfo>.Instance.GetPropLockInfoByType(EGamePropType.Prop_perfectend) != 0)  //可用状态 
            {
                // One item is granted for each qualifying click, and only before the step leaves
                // GDTS_Open. A different level, or a lock info of 0, skips both the grant and the
                // opening.
                CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_perfectend, 1);
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
            }
            else if (step.state == GuideData_TriigerState.GDTS_Done && typeBtn == GuidBtnType.BtnUseProp)
            {
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
