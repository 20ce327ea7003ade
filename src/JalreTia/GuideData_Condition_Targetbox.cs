/*
 * Target-box guide step. When a battle starts on level 12 it opens the step and switches BattleMgr
 * to guiding. It highlights ObjTargetBack, points the arrow at ObjTargetBox, and on any button
 * click completes the step and resumes playing.
 */
namespace JalreTia
{
    using EvvaRo;

    public class GuideData_Condition_Targetbox : GuideData_Condition
    {
        public override void BattleStart_EventHandler(GuideData_StepInfo step, int iLevel)
        {
            if (iLevel == 12)
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_guiding);
            }
        }

        public override void ClickButton_EventHandler(GuideData_StepInfo step)
        {
            SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_playing);
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            guide.SetHightLightByTag("ObjTargetBack");
            guide.ArrowFollowButton("ObjTargetBox", false, true);
        }
    }
}
