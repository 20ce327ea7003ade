/*
 * Follows the "usepropAKQ" step: it uses the Prop_addtime item, then guides the player to start
 * the battle. When "usepropAKQ" completes and this step is GDTS_Open, RefreshSelectedInfo finds
 * the Prop_addtime cell on the LevelPrepare window and calls its BtnClkUseProp, and then the step
 * opens. The arrow follows the start-battle button, and a BtnStartPlay click completes the step.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;

namespace JalreTia
{
    public class GuideData_Condition_PropAKQ2 : GuideData_Condition//1-6
    {
        public GuideData_Condition_PropAKQ2()
            : base()
        {
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "usepropAKQ")
            {
                // Runs before OpenStep, so the prop use is triggered before this step's guide
                // appears.
                RefreshSelectedInfo();
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            guide.ArrowFollowButton("ObjStartBattle", false, true);
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            if(typeBtn == GuidBtnType.BtnStartPlay)
            {
                // Completion depends only on the button type, not on the step state.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);                
            }
        }

        private void RefreshSelectedInfo()
        {
            // The window, the UILevelPrepare component, the prop cell and the UIGamePropItemCtrl
            // are each null-checked in turn. If any one is missing, the prop is not used and
            // nothing is reported.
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
