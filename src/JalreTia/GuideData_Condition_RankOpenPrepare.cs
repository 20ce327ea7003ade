/*
 * Guides the player from the rank list to the rank preparation button. Any Ranklist load while the
 * step is GDTS_Open opens it, the arrow follows "ObjRankOpenPrepare", and a BtnRankOpenPrepare
 * click completes it. Its closed state is what RankLocalAward and RankPlay check.
 */
using EvvaRo;
using MelsaNo;
using UIControl;
using UnityEngine;

namespace JalreTia
{
    public class GuideData_Condition_RankOpenPrepare : GuideData_Condition
    {
        public GuideData_Condition_RankOpenPrepare()
            : base()
        { }

        public override void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && typeView == WindowType.Ranklist)
            {
                // There is no dependency on another step here; the window type and the step's own
                // state are the only conditions.
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (step != null)
            {
                guide.ArrowFollowButton("ObjRankOpenPrepare", false, true); 
            }
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            if (typeBtn == GuidBtnType.BtnRankOpenPrepare)
            {
                // The step completes on the button type alone.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
