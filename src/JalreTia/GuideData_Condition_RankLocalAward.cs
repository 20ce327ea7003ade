/*
 * Guides the player to the local award button on the rank list once the "rankopenprepare" step is
 * closed. When the Ranklist window finishes loading with this step GDTS_Open, the code checks that
 * earlier step's state and opens this step only on GDTS_Close. The arrow then follows
 * "ObjRankLocalAward", and a BtnRankLocalAward click completes the step.
 */
using EvvaRo;
using MelsaNo;
using UIControl;
using UnityEngine;

namespace JalreTia
{
    public class GuideData_Condition_RankLocalAward : GuideData_Condition
    {
        public GuideData_Condition_RankLocalAward()
            : base()
        { }

        public override void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && typeView == WindowType.Ranklist)
            {
                // RankPlay checks the same "rankopenprepare" state, but on a LevelPrepare load
                // rather than a Ranklist load.
                GuideData_TriigerState state = SingletonMono<PlayerGuide>.Instance.GetStepState("rankopenprepare");
                if (state == GuideData_TriigerState.GDTS_Close)
                {
                    SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                }
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            guide.ArrowFollowButton("ObjRankLocalAward", false, true); 
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            if (typeBtn == GuidBtnType.BtnRankLocalAward)
            {
                // Only the button type is checked; the step state is not.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
