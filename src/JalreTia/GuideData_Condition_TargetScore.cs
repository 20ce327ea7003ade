/*
 * Points at the battle target after the step named "3and3" completes. That completion opens this
 * step when it is GDTS_Open and puts BattleMgr into the guiding state. The guide highlights
 * "ObjTargetBack" and puts the arrow on "ObjTargetLable". Any generic button click completes the
 * step and returns the game to playing.
 */
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    public class GuideData_Condition_TargetScore : GuideData_Condition
    {
        public GuideData_Condition_TargetScore()
            : base()
        {
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            // The GDTS_Open check stops a repeated completion of "3and3" from reopening this step.
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "3and3")
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                CxSingleton<BattleMgr>.Instance.SetGameState(EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            guide.SetHightLightByTag("ObjTargetBack");
            guide.ArrowFollowButton("ObjTargetLable", false, true);
        }

        public override void ClickButton_EventHandler(GuideData_StepInfo step)
        {
            // Completion and the switch back to playing always happen together here, undoing the
            // guiding state set when the step opened.
            SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            CxSingleton<BattleMgr>.Instance.SetGameState(EGameState.EGameState_playing);
        }
    }
}
