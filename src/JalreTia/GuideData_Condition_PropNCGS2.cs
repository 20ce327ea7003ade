/*
 * Chains after the "usepropNCGS" step: it uses the Prop_warmplace item, then guides the player to
 * start the battle. When "usepropNCGS" completes and this step is GDTS_Open, RefreshSelectedInfo
 * finds the Prop_warmplace cell on LevelPrepare and calls its BtnClkUseProp, and after that the
 * step opens. The arrow follows the start-battle button, and a BtnStartPlay click completes the
 * step.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;

namespace JalreTia
{
    public class GuideData_Condition_PropNCGS2 : GuideData_Condition
    {
        public GuideData_Condition_PropNCGS2()
            : base()
        {
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "usepropNCGS")
            {
                // Placed before OpenStep, so the item is used before the guide for this step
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
            if (typeBtn == GuidBtnType.BtnStartPlay)
            {
                // Completes on the button type alone, without checking the step state.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);                
            }
        }

        private void RefreshSelectedInfo()
        {
            // The window, UILevelPrepare, prop cell and UIGamePropItemCtrl are each null-checked.
            // If any is missing, the method returns without using the prop.
            Window LevelPrepareWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelPrepare);
            if (LevelPrepareWin != null)
            {
                UILevelPrepare LevelPrepareCtr = LevelPrepareWin.gameObject.GetComponent<UILevelPrepare>();
                if (LevelPrepareCtr != null)
                {
                    Transform propobj = LevelPrepareCtr.GetNeedGuideObjByType(EGamePropType.Prop_warmplace);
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
