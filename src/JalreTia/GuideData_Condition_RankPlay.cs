/*
 * Guides the player to start a rank battle from the preparation window once "rankopenprepare" is
 * closed. On a LevelPrepare load with this step GDTS_Open, the code checks the earlier step's
 * state and opens this step only on GDTS_Close. The arrow follows the start-battle button, and a
 * BtnStartPlay click completes the step.
 */
using EvvaRo;
using MelsaNo;
using UIControl;
using UnityEngine;

namespace JalreTia
{
    public class GuideData_Condition_RankPlay : GuideData_Condition
    {
        public GuideData_Condition_RankPlay()
            : base()
        {
        }

        public override void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && typeView == WindowType.LevelPrepare)
            {
                // The same window type is used by ChallengeLevel2, which gates on
                // "challengelevel1" instead. So which of these steps opens depends on which
                // earlier step is closed.
                GuideData_TriigerState state = SingletonMono<PlayerGuide>.Instance.GetStepState("rankopenprepare");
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
                // Completion depends only on the button type.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
