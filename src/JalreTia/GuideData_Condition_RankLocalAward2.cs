/*
 * Guides the player to the reward entry in the local award group window after the "ranklocalaward"
 * step is closed. When RankAwardLocalGroup finishes loading with this step GDTS_Open, the step
 * opens only if "ranklocalaward" is GDTS_Close. The arrow then follows "ObjRankReward", and a
 * generic button click completes the step.
 */
using EvvaRo;
using MelsaNo;
using UIControl;
using UnityEngine;

namespace JalreTia
{
    public class GuideData_Condition_RankLocalAward2 : GuideData_Condition
    {
        public GuideData_Condition_RankLocalAward2()
            : base()
        { }

        public override void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && typeView == WindowType.RankAwardLocalGroup)
            {
                GuideData_TriigerState state = SingletonMono<PlayerGuide>.Instance.GetStepState("ranklocalaward");
                if (state == GuideData_TriigerState.GDTS_Close)
                {
                    SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                }
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (step != null)
            {
                // Unlike the other arrow calls in these steps, the third argument here is false.
                guide.ArrowFollowButton("ObjRankReward", false, false);
            }
        }

        public override void ClickButton_EventHandler(GuideData_StepInfo step)
        {
            // Completes on any click reported through this handler, with no check of which button
            // was clicked or of the step state.
            SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
        }
    }
}
