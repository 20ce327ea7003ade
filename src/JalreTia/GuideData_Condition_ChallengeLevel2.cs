/*
 * Guides the player from the level preparation window into battle once the "challengelevel1" step
 * is closed. When LevelPrepare finishes loading and this step is GDTS_Open, the code asks
 * PlayerGuide for the earlier step's state. It opens this step only if that state is GDTS_Close.
 * The guide arrow then follows the start-battle button, and a BtnStartPlay click completes the
 * step.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;

namespace JalreTia
{
    public class GuideData_Condition_ChallengeLevel2 : GuideData_Condition
    {
        public GuideData_Condition_ChallengeLevel2()
            : base()
        {
        }

        public override void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && typeView == WindowType.LevelPrepare)
            {
                // The check reads the earlier step's current state rather than waiting for its
                // completion event. So this step opens on any LevelPrepare load after
                // "challengelevel1" is closed, not only on the load right after it.
                GuideData_TriigerState state = SingletonMono<PlayerGuide>.Instance.GetStepState("challengelevel1");
                if (state == GuideData_TriigerState.GDTS_Close)
                {
                    SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                }
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            guide.ArrowFollowButton("ObjStartBattle", false, true); 
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            if (typeBtn == GuidBtnType.BtnStartPlay)
            {
                // Completion depends only on the button type, not on the step state or the level.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);                
            }
        }

        private void RefreshSelectedInfo()
        {
            Window LevelPrepareWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelPrepare);
            if (LevelPrepareWin != null)
            {
                UILevelPrepare LevelPrepareCtr = LevelPrepareWin.gameObject.GetComponent<UILevelPrepare>();
                if (LevelPrepareCtr != null)
                {
                    Transform propobj = LevelPrepareCtr.GetNeedGuideObjByType(EGamePropType.Prop_addtime);
                    if (propobj != null)
                    {
                        UIGamePropItemCtrl proCtrl = propobj.gameObject.GetComponent<UIGamePropItemCtrl>();
                        if (proCtrl != null)
                            proCtrl.BtnClkUseProp();
                    }
                }
            }
        }
    }
}
