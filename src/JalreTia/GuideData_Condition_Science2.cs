/*
 * Guides the player to upgrade an item in the science window after the "scienceex2" step
 * completes. That completion opens the step when it is GDTS_Open. Opening the guide asks the
 * ScienceShow window's UIScience component for the item to guide and points the arrow at it. A
 * BtnScienceUpgrade click completes the step only while the step is GDTS_Opening.
 */
using EvvaRo;
using MelsaNo;
using UIControl;
using UnityEngine;

namespace JalreTia
{
    //科技
    public class GuideData_Condition_Science2 : GuideData_Condition
    {
        public GuideData_Condition_Science2()
            : base()
        {
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (guide == null || step == null)
            {
                return;
            }

            // Stays null if the ScienceShow window or its UIScience component is missing, and is
            // passed to the arrow as null.
            Transform scienceBtn = null;
            Window ScienceShowWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.ScienceShow);
            if (ScienceShowWin != null)
            {
                UIScience UIScienceCtr = ScienceShowWin.gameObject.GetComponent<UIScience>();
                if (UIScienceCtr != null)
                {
                    scienceBtn = UIScienceCtr.GetNeedGuideItem();
                }
            }

            guide.ArrowFollowScienceCell(scienceBtn);
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            // Unlike the other steps in this set, completion here requires GDTS_Opening. An
            // upgrade click in any other state is ignored.
            if (step.state == GuideData_TriigerState.GDTS_Opening && typeBtn == GuidBtnType.BtnScienceUpgrade)
            {
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            // This chains after "scienceex2". The GDTS_Open check keeps a repeated completion of
            // "scienceex2" from reopening the step.
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "scienceex2")
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
            }
        }
    }
}
