/*
 * Guides the player to the main science button after the "scienceex1" step completes. That
 * completion opens this step if it is GDTS_Open. The arrow follows "ObjBtnScience", and a
 * BtnScienceMain click completes the step, which Science2 waits for as "scienceex2".
 */
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    public class GuideData_Condition_ScienceEx2 : GuideData_Condition
    {
        public GuideData_Condition_ScienceEx2()
            : base()
        {
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "scienceex1")
            {
                // The Open check keeps a repeated "scienceex1" completion from reopening it.
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (step != null)
            {
                guide.ArrowFollowButtonScience("ObjBtnScience");
            }
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            if (typeBtn == GuidBtnType.BtnScienceMain)
            {
                // Completion checks only the button type.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
