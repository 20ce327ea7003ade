/*
 * Star step that opens after the step named "starblue" completes. It points the guide arrow at
 * ObjAnimalAll without marking any cell, and completes on the next button click, returning
 * BattleMgr to playing.
 */
namespace JalreTia
{
    using EvvaRo;

    public class GuideData_Condition_starallopen : GuideData_Condition
    {
        /// <summary>
        /// The clicked button is not checked; any click reported for this step completes it.
        /// </summary>
        public override void ClickButton_EventHandler(GuideData_StepInfo step)
        {
            SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_playing);
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            // The step opens only from the Open state, so completing "starblue" again does
            // not reopen it.
            if ((step.state == GuideData_TriigerState.GDTS_Open) && (stepname == "starblue"))
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            guide.ArrowFollowButton("ObjAnimalAll", false, false);
        }
    }
}
