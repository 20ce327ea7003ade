/*
 * Chains after the "usepropWMLM" step: it uses the Prop_perfectend item, then guides the player to
 * start the battle. When "usepropWMLM" completes with this step GDTS_Open, RefreshSelectedInfo
 * finds the Prop_perfectend cell on LevelPrepare and calls its BtnClkUseProp, and then the step
 * opens. The arrow follows the start-battle button, and BtnStartPlay completes the step.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;


namespace JalreTia
{
    public class GuideData_Condition_PropWMLM2 : GuideData_Condition
    {
        public GuideData_Condition_PropWMLM2()
            : base()
        {
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "usepropWMLM")
            {
                // Comes before OpenStep, so the item is used before this step's guide shows.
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
                // A BtnStartPlay click completes the step whatever state it is in.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);                
            }
        }

        private void RefreshSelectedInfo()
        {
            // Every link in the chain (window, UILevelPrepare, prop cell, UIGamePropItemCtrl) is
            // null-checked. A missing one means the prop is not used.
            Window LevelPrepareWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelPrepare);
            if (LevelPrepareWin != null)
            {
                UILevelPrepare LevelPrepareCtr = LevelPrepareWin.gameObject.GetComponent<UILevelPrepare>();
                if (LevelPrepareCtr != null)
                {
                    Transform propobj = LevelPrepareCtr.GetNeedGuideObjByType(EGamePropType.Prop_perfectend);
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
