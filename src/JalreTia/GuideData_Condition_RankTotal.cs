/*
 * Guides the player to the overall rank button on the lower level-list view once the player's
 * highest opened level is 3 or more. The step opens on a LevelShow_bottom load while it is
 * GDTS_Open and iMaxLvOpen is at least 3. The arrow follows "ObjRankTotal", and a BtnRankTotal
 * click completes the step.
 */
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    public class GuideData_Condition_RankTotal : GuideData_Condition
    {
        public GuideData_Condition_RankTotal()
            : base()
        {
        }

        // 打开排行榜
        public override void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
            //使用第3关通过之后
            if (step.state == GuideData_TriigerState.GDTS_Open && typeView == WindowType.LevelShow_bottom && CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen >= 3)
            {
                // Example: with iMaxLvOpen at 2, nothing happens; at 3 or any higher value, the
                // step opens.
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
            }
        }

        // 获排行榜控件
        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (step != null)
            {
                guide.ArrowFollowButtonRank("ObjRankTotal");
            }
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            if (typeBtn == GuidBtnType.BtnRankTotal)
            {
                // Completes on BtnRankTotal without checking the step state.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
