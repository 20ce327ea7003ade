/*
 * Guides the player to the science extension button once the highest opened level reaches 4. The
 * step opens on a LevelShow_bottom load while it is GDTS_Open and iMaxLvOpen is 4 or more. The
 * arrow follows "ObjBtnScienceex1", and a BtnCaidan click completes the step. ScienceEx2 waits for
 * this completion under the name "scienceex1".
 */
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    public class GuideData_Condition_ScienceEx1 : GuideData_Condition
    {
        public GuideData_Condition_ScienceEx1()
            : base()
        {
        }

        public override void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
            //使用第4关通过之后
            if (step.state == GuideData_TriigerState.GDTS_Open && typeView == WindowType.LevelShow_bottom && CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen >= 4)
            {
                // Example: iMaxLvOpen of 3 skips this; 4 or more opens the step.
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
            }
        }

        // 科研扩展开始
        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (step != null)
            {
                guide.ArrowFollowButtonScience("ObjBtnScienceex1");
            }
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            if (typeBtn == GuidBtnType.BtnCaidan)
            {
                // Any BtnCaidan click completes the step, whatever state it is in.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
