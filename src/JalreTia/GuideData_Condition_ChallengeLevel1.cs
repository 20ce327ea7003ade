/*
 * Guides the player to challenge a level from the level list. When the LevelShow window finishes
 * loading while the step is GDTS_Open and PlayerLevelInfo.iMaxLvOpen is 0, the step opens. Opening
 * the guide points the arrow at the current level object and highlights the progress icon. A
 * BtnChallengeLevel click then completes the step.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;

namespace JalreTia
{
    public class GuideData_Condition_ChallengeLevel1 : GuideData_Condition
    {
        public GuideData_Condition_ChallengeLevel1()
            : base()
        {
        }

        public override void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
            if (step.state == GuideData_TriigerState.GDTS_Open && typeView == WindowType.LevelShow)
            {
                // Only an iMaxLvOpen of exactly 0 opens the step; with any other value, the step
                // is left as it is.
                if (CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen == 0)
                {
                    SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                }
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (step != null)
            {
                // Found through WindowManager and then the LevelShowControl component; it stays
                // null if either of them is not found.
                GameObject levelObj = null;
                Window LevelShowWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelShow);
                if (LevelShowWin != null)
                {
                    LevelShowControl levelShowCtr = LevelShowWin.gameObject.GetComponent<LevelShowControl>();
                    if (levelShowCtr != null)
                    {
                        levelObj = levelShowCtr.GetCurrentLevelObj();
                    }
                }
                guide.ArrowFollowButtonChaLevel(levelObj.transform);
                guide.SetHightLightByTag("ObjProgressIcon");
            }
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            if (typeBtn == GuidBtnType.BtnChallengeLevel)
            {
                // Any BtnChallengeLevel click completes the step, with no check of the step state
                // or the level.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
