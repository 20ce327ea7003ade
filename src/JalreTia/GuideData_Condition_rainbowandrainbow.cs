/*
 * Rainbow guide step on cells 3 and 5. It opens when the step named "rainbowand1" completes, marks
 * both cells, resets both with SetLiMianDefault and records them in PlayerGuide. It completes once
 * both cells are selected together, calling CompleteStep without the false argument that
 * rainbowand1 passes. It then clears the shared indices, restyles the cells and resumes playing.
 */
namespace JalreTia
{
    using EvvaRo;
    using UnityEngine;

    public class GuideData_Condition_rainbowandrainbow : GuideData_Condition
    {
        /// <summary>
        /// These are -1 until UIGuideOpen sets them to 3 and 5, and they keep those values after
        /// completion for the restyling.
        /// </summary>
        private int iIndex_1 = -1;
        private int iIndex_2 = -1;
        private MainPageControl mainpage;
        private bool bSelected_1;
        private bool bSelected_2;
        public override void BattleCellClick_EventHandler(GuideData_StepInfo step, int iIndex, bool bSelected)
        {
            if (step != null)
            {
                // Each flag follows its cell's latest selection state. For example, selecting 3
                // and then 5 completes the step, but selecting 3, deselecting 3 and then selecting
                // 5 leaves flag 1 false.
                if (this.iIndex_1 == iIndex)
                {
                    this.bSelected_1 = bSelected;
                }
                else if (this.iIndex_2 == iIndex)
                {
                    this.bSelected_2 = bSelected;
                }
                if (this.bSelected_1 && this.bSelected_2)
                {
                    SingletonMono<PlayerGuide>.Instance.CompleteStep(step);
                    // The shared indices are cleared, but this object's own 3 and 5 remain so the
                    // cells below can still be restored.
                    SingletonMono<PlayerGuide>.Instance.iIndex_1 = -1;
                    SingletonMono<PlayerGuide>.Instance.iIndex_2 = -1;
                    this.bSelected_1 = false;
                    this.bSelected_2 = false;
                    // Without a cached page, neither the restyling nor the switch back to playing
                    // happens.
                    if (this.mainpage != null)
                    {
                        GameObject objCell = this.mainpage.GetCellControlByIndex(this.iIndex_1);
                        PublicFunction.SetCellShowInDefault(objCell);
                        GameObject objCell2 = this.mainpage.GetCellControlByIndex(this.iIndex_2);
                        PublicFunction.SetCellShowInDefault(objCell2);
                        CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_playing);
                    }
                }
            }
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            // The Open check stops the step from reopening once it has already been opened or
            // finished.
            if ((step.state == GuideData_TriigerState.GDTS_Open) && (stepname == "rainbowand1"))
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            // A failed tag lookup keeps any page cached by an earlier call.
            GameObject objMainPage = GameObject.FindGameObjectWithTag("MainPage");
            if (objMainPage != null)
            {
                this.mainpage = objMainPage.GetComponent<MainPageControl>();
            }
            GameObject objCell = this.mainpage.GetCellControlByIndex(3);
            PublicFunction.SetCellShowInGuide(objCell);
            this.iIndex_1 = 3;
            SingletonMono<PlayerGuide>.Instance.iIndex_1 = 3;
            // Unlike in rainbowand1, both cells get SetLiMianDefault.
            CellControl cellCtrl = objCell.GetComponent<CellControl>();
            if (cellCtrl != null)
            {
                cellCtrl.SetLiMianDefault();
            }
            GameObject objCell2 = this.mainpage.GetCellControlByIndex(5);
            PublicFunction.SetCellShowInGuide(objCell2);
            this.iIndex_2 = 5;
            SingletonMono<PlayerGuide>.Instance.iIndex_2 = 5;
            CellControl cellCtrl2 = objCell2.GetComponent<CellControl>();
            if (cellCtrl2 != null)
            {
                cellCtrl2.SetLiMianDefault();
            }
        }
    }
}
