/*
 * Introduces the Prop_warmplace item on the preparation screen for level 11. When the step is
 * GDTS_Open and the item's lock info is non-zero, a BtnWantToFight click on level 11 grants one
 * Prop_warmplace and opens the step. Opening the guide points the arrow at that prop's cell and
 * calls SetStepHaveDone. After that, a BtnUseProp click in GDTS_Done completes it.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;
using UIControl;


namespace JalreTia
{
    public class GuideData_Condition_PropNCGS : GuideData_Condition
    {
        public GuideData_Condition_PropNCGS()
            : base()
        {
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            if (guide == null || step == null)
            {
                return;
            }

            // Null if the LevelPrepare window or its UILevelPrepare component is absent; in that
            // case the arrow is given null.
            Transform proObj = null;
            Window LevelPrepareWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelPrepare);
            if (LevelPrepareWin != null)
            {
                UILevelPrepare LevelPrepareCtr = LevelPrepareWin.gameObject.GetComponent<UILevelPrepare>();
                if (LevelPrepareCtr != null)
                {
                    proObj = LevelPrepareCtr.GetNeedGuideObjByType(EGamePropType.Prop_warmplace);
                }
            }
            guide.ArrowFollowPropCell(proObj);
            // Completion in the click handler needs GDTS_Done, so it depends on the state the step
            // holds after this call.
            SingletonMono<PlayerGuide>.Instance.SetStepHaveDone(step);
        }

        public override void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
            //关卡11,打开准备界面, 开始买道具
            if (iLevel == 11 && step.state == GuideData_TriigerState.GDTS_Open
               && typeBtn == GuidBtnType.BtnWantToFight && CxSingleton<PlayerInfo>.Instance.GetPropLockInfoByType(EGamePropType.Prop_warmplace) != 0)  //可用状态 
            {
                // The grant comes only on a qualifying click and before the step opens. On another
                // level, or with a lock info of 0, neither the grant nor the opening happens.
                CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_warmplace, 1);
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
            }
            else if (step.state == GuideData_TriigerState.GDTS_Done && typeBtn == GuidBtnType.BtnUseProp)
            {
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
            }
        }
    }
}
