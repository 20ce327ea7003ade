/*
 * Guide opening marks the two cells and shares their indices with PlayerGuide, and clicks on other
 * cells leave the flags alone. On completion the step goes back to PlayerGuide, the shared indices
 * are cleared, the cells are restyled and BattleMgr returns to playing. Completing under the name
 * "rainbowand1" is what opens the rainbowandrainbow step.
 */
namespace JalreTia
{
    using EvvaRo;
    using UnityEngine;

    /// <summary>
    /// A two-cell tutorial step. It opens at the start of level 19 and finishes once both guided
    /// cells, 0 and 6, are selected at the same time.
    /// </summary>
    public class GuideData_Condition_rainbowand1 : GuideData_Condition
    {
        /// <summary>
        /// These are -1 until UIGuideOpen assigns them. They keep their values after completion so
        /// the cells can still be restored.
        /// </summary>
        private int iIndex_1 = -1;
        private int iIndex_2 = -1;
        /// <summary>
        /// Cached by UIGuideOpen and reused by the click handler to restyle the cells.
        /// </summary>
        private MainPageControl mainpage;
        private bool bSelected_1;
        private bool bSelected_2;
        public override void BattleStart_EventHandler(GuideData_StepInfo step, int iLevel)
        {
            if (iLevel == 19)
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            // If no object carries the MainPage tag, the page cached by an earlier call stays in
            // use.
            GameObject objMainPage = GameObject.FindGameObjectWithTag("MainPage");
            if (objMainPage != null)
            {
                this.mainpage = objMainPage.GetComponent<MainPageControl>();
            }
            GameObject objCell = this.mainpage.GetCellControlByIndex(0);
            PublicFunction.SetCellShowInGuide(objCell);
            CellControl cellCtrl = objCell.GetComponent<CellControl>();
            if (cellCtrl != null)
            {
                // Only the first cell gets SetLiMianDefault here.
                cellCtrl.SetLiMianDefault();
            }
            this.iIndex_1 = 0;
            SingletonMono<PlayerGuide>.Instance.iIndex_1 = 0;
            GameObject objCell2 = this.mainpage.GetCellControlByIndex(6);
            PublicFunction.SetCellShowInGuide(objCell2);
            this.iIndex_2 = 6;
            SingletonMono<PlayerGuide>.Instance.iIndex_2 = 6;
        }

        public override void BattleCellClick_EventHandler(GuideData_StepInfo step, int iIndex, bool bSelected)
        {
            if (step != null)
            {
                // A deselection clears the matching flag, so both cells must be selected at once.
                // For example, selecting 0 and then 6 completes the step, but selecting 0,
                // deselecting 0 and then selecting 6 does not.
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
                    SingletonMono<PlayerGuide>.Instance.CompleteStep(step, false);
                    // The shared indices go back to -1, while this object's own 0 and 6 remain for
                    // the restyling below.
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
    }
}
