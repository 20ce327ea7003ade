/*
 * Chains after the "usepropNCF" step: it uses the Prop_badman item, then guides the player to
 * start the battle. On the completion of "usepropNCF`, with this step GDTS_Open,
 * RefreshSelectedInfo locates the Prop_badman cell on LevelPrepare and calls its BtnClkUseProp
 * before the step is opened. The arrow then follows the start-battle button, and BtnStartPlay
 * completes the step.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;

namespace JalreTia
{
    public class GuideData_Condition_PropNCF2 : GuideData_Condition
    {
        public GuideData_Condition_PropNCF2()
            : base()
        {
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "usepropNCF")
            {
                // Called ahead of OpenStep, so the item is used before this step's guide is shown.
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
                // Any BtnStartPlay click completes the step, whatever its state.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);                
            }
        }

        private void RefreshSelectedInfo()
        {
            // Each lookup in the chain (window, UILevelPrepare, prop cell, UIGamePropItemCtrl) is
            // null-checked. A missing link ends the method without using the prop.
            Window LevelPrepareWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelPrepare);
            if (LevelPrepareWin != null)
            {
                UILevelPrepare LevelPrepareCtr = LevelPrepareWin.gameObject.GetComponent<UILevelPrepare>();
                if (LevelPrepareCtr != null)
                {
                    Transform propobj = LevelPrepareCtr.GetNeedGuideObjByType(EGamePropType.Prop_badman);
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
