/*
 * Drives a guided battle step that waits for the step named "2and2" to complete, then marks the
 * board cells at indexes 6 and 8 and completes once both are selected at the same time.
 * CompleteStep_EventHandler opens the step and puts BattleMgr into the guiding state.
 * UIGuideOpen_EventHandler marks the two cells and records their indexes both here and on
 * PlayerGuide. BattleCellClick_EventHandler tracks a selection flag per cell and, when both are
 * set, completes the step and returns the battle to playing. The indexes and flags are state
 * shared between the open and click handlers; until the open handler runs, both indexes hold -1.
 */
using EvvaRo;
using MelsaNo;
using UnityEngine;

namespace JalreTia
{
    public class GuideData_Condition_3and3 : GuideData_Condition
    {
        /// <summary>
        /// Selection flags for the cells at iIndex_1 and iIndex_2. Both must be true together for
        /// the step to complete, and both are cleared on completion.
        /// </summary>
        private bool bSelected_1 = false;
        private bool bSelected_2 = false;
        /// <summary>
        /// Set to 6 and 8 by UIGuideOpen_EventHandler and compared against each clicked index.
        /// </summary>
        private int iIndex_1 = -1;
        private int iIndex_2 = -1;

        public GuideData_Condition_3and3()
            : base()
        {
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            // The GDTS_Open check stops a completion of "2and2" from reopening the step when it is
            // in any other state.
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "2and2")
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                // The game stays in the guiding state until the click handler sets it back to
                // playing.
                CxSingleton<BattleMgr>.Instance.SetGameState(EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            MainPageControl mainCtrol = null;

            GameObject objMainPage = GameObject.FindGameObjectWithTag("MainPage");
            if (objMainPage != null)
            {
                mainCtrol = objMainPage.GetComponent<MainPageControl>();
            }

            GameObject objCell = mainCtrol.GetCellControlByIndex(6);
            PublicFunction.SetCellShowInGuide(objCell);
            // The index is mirrored on PlayerGuide.iIndex_1, which the completion branch below
            // resets to -1.
            iIndex_1 = 6;
            SingletonMono<PlayerGuide>.Instance.iIndex_1 = 6;

            GameObject objCell2 = mainCtrol.GetCellControlByIndex(8);
            PublicFunction.SetCellShowInGuide(objCell2);
            iIndex_2 = 8;
            SingletonMono<PlayerGuide>.Instance.iIndex_2 = 8;

        }


        public override void BattleCellClick_EventHandler(GuideData_StepInfo step, int iIndex, bool bSelected)
        {


            if (step == null)
            {
                return;
            }

            // Each click updates at most one flag, and a click on any other index changes neither.
            // Example: select 6 (flag 1 true), then select 8 (flag 2 true) and the step completes;
            // deselecting 6 in between puts flag 1 back to false, so 6 must be selected again.
            if (iIndex_1 == iIndex)
            {
                bSelected_1 = bSelected;
            }
            else if(iIndex_2 == iIndex)
            {
                bSelected_2 = bSelected;
            }

            if (bSelected_1 && bSelected_2)
            {
                // Completion resets PlayerGuide's copies of the indexes to -1 and the local flags
                // to false, but leaves this instance's own indexes at 6 and 8.
                SingletonMono<PlayerGuide>.Instance.CompleteStep(step, false);
                SingletonMono<PlayerGuide>.Instance.iIndex_1 = -1;
                SingletonMono<PlayerGuide>.Instance.iIndex_2 = -1;

                bSelected_1 = false;
                bSelected_2 = false;
                CxSingleton<BattleMgr>.Instance.SetGameState(EGameState.EGameState_playing);
            }
        }
    }
}
