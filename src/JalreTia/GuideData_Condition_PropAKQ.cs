/*
 * Introduces the Prop_addtime item on the preparation screen for level 6. A BtnWantToFight click
 * on level 6 does two things when the step is GDTS_Open and the item's lock info is non-zero: it
 * grants one Prop_addtime and opens the step. Opening the guide points the arrow at that prop's
 * cell and calls SetStepHaveDone. A later BtnUseProp click, while the step is GDTS_Done, completes
 * it.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;

namespace JalreTia
{
    public class GuideData_Condition_PropAKQ : GuideData_Condition//1-6
    {
        public GuideData_Condition_PropAKQ()
            : base()
        {
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (guide == null || step == null)
            {
                return;
            }

            // Stays null if the LevelPrepare window or its UILevelPrepare component is missing,
            // and is then handed to the arrow as null.
            Transform proObj = null;
            Window LevelPrepareWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelPrepare);
            if (LevelPrepareWin != null)
            {
                UILevelPrepare LevelPrepareCtr = LevelPrepareWin.gameObject.GetComponent<UILevelPrepare>();
                if (LevelPrepareCtr != null)
                {
                    proObj = LevelPrepareCtr.GetNeedGuideObjByType(EGamePropType.Prop_addtime);
                }
            }

            guide.ArrowFollowPropCell(proObj);
            // The completion branch of the click handler requires GDTS_Done, so completing the
            // step depends on the state the step is left in after this call.
            SingletonMono<PlayerGuide>.Instance.SetStepHaveDone(step);
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            //关卡6,打开准备界面, 开始买道具

            if (iLevel == 6 && step.state == GuideData_TriigerState.GDTS_Open
               && typeBtn == GuidBtnType.BtnWantToFight && CxSingleton<PlayerInfo>.Instance.GetPropLockInfoByType(EGamePropType.Prop_addtime) != 0)  //可用状态 
            {
                // The item is granted before the step opens, once for each qualifying click, and
                // only while the step is still GDTS_Open. A level other than 6, or a lock info of
                // 0, skips both the grant and the opening.
                CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_addtime, 1);
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);                
            }
            else if (step.state == GuideData_TriigerState.GDTS_Done && typeBtn == GuidBtnType.BtnUseProp )
            {
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);    
            }
        }
    }
}
