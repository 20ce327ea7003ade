/*
 * Pauses the start of level 24 to point at the combo target display. On BattleStart for level 24,
 * the step opens and BattleMgr switches to the guiding state. The arrow follows "ObjTargetCombo",
 * and any generic button click completes the step and returns the game to playing.
 */
using EvvaRo;
using MelsaNo;


namespace JalreTia
{
    public class GuideData_Condition_TargetCombo : GuideData_Condition
    {
        public GuideData_Condition_TargetCombo()
            : base()
        {
        }

        public override void BattleStart_EventHandler(GuideData_StepInfo step, int iLevel)
        {
            //打开界面
            if (iLevel == 24)
            {
                // There is no step-state check here, so every start of level 24 calls OpenStep.
                // Any other level is ignored.
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                CxSingleton<BattleMgr>.Instance.SetGameState(EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            //小连球要求界面
            guide.ArrowFollowButton("ObjTargetCombo", false, true);
        }

        public override void ClickButton_EventHandler(GuideData_StepInfo step)
        {
            // Completing the step and restoring the playing state happen together here, which ends
            // the guiding state set at battle start.
            SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            CxSingleton<BattleMgr>.Instance.SetGameState(EGameState.EGameState_playing);
        }
    }
}
