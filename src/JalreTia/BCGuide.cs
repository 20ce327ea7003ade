/*
 * Defines two tutorial steps that each make the player select two specific board cells at the same
 * time. The 1and1 step opens at battle start on level index 0, and the 2and2 step opens when the
 * step named "1and1" completes, so the two run in sequence. When a step's UI opens, it finds the
 * MainPage-tagged object, highlights two cells (0 and 10, or 7 and 9) and records their indices
 * both locally and in PlayerGuide. Each cell click updates a per-cell selection flag. Once both
 * flags are true, the step is completed, the shared indices are reset to -1, the cells return to
 * default display and the game state goes back to playing.
 */
using UnityEngine;
using EvvaRo;
using BCConfig;
using MelsaNo;

namespace JalreTia {
    public class GuideData_Condition_1and1 : GuideData_Condition
    {
        /// <summary>
        /// Set from the MainPage-tagged object in UIGuideOpen_EventHandler and checked for null
        /// before the cells are restored on completion.
        /// </summary>
        private MainPageControl mainpage = null;
        /// <summary>
        /// One flag per guided cell. A flag becomes true on select and false on deselect, and the
        /// step completes only when both are true at once.
        /// </summary>
        private bool bSelected_1 = false;                                 
        private bool bSelected_2 = false;                                  
        /// <summary>
        /// Stay -1 until UIGuideOpen_EventHandler assigns the guided cell indices.
        /// </summary>
        private int iIndex_1 = -1;                                        
        private int iIndex_2 = -1;                                       

        public override void BattleStart_EventHandler(GuideData_StepInfo step, int iLevel)
        {
            // Only level index 0 opens this step, and it switches the battle into the guiding
            // state.
            if (iLevel == 0)
            {
                PlayerGuide.Instance.OpenStep(step);
                BattleMgr.Instance.SetGameState(EGameState.EGameState_guiding);                
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            GameObject mainpageobj = GameObject.FindGameObjectWithTag("MainPage");
            if (mainpageobj != null) 
            {
                this.mainpage = mainpageobj.GetComponent<MainPageControl>();
            }

            // The indices are mirrored into PlayerGuide.Instance, whose copies are reset to -1 on
            // completion while these local copies keep the cell numbers.
            GameObject cell_1 = this.mainpage.GetCellControlByIndex(0);
            PublicFunction.SetCellShowInGuide(cell_1);
            this.iIndex_1 = 0;
            PlayerGuide.Instance.iIndex_1 = 0;

            GameObject cell_2 = this.mainpage.GetCellControlByIndex(10);
            PublicFunction.SetCellShowInGuide(cell_2);
            this.iIndex_2 = 10;
            PlayerGuide.Instance.iIndex_2 = 10;
        }

        public override void BattleCellClick_EventHandler(GuideData_StepInfo step, int iIndex, bool bSelected)
        {
            if (step == null) 
            {
                return;
            }
            // Clicks on any other cell change neither flag. Example: select 0, then select 10, and
            // the step completes; select 0, deselect 0, then select 10, and it does not, because
            // bSelected_1 is false again.
            if (this.iIndex_1 == iIndex)
            {
                this.bSelected_1 = bSelected;
            }
            else if (this.iIndex_2 == iIndex)
            {
                this.bSelected_2 = bSelected;
            }

            if (bSelected_1 && bSelected_2) 
            {
                // The local iIndex_1 and iIndex_2 still hold 0 and 10 after the shared copies are
                // cleared, so the cells can still be looked up and restored below.
                PlayerGuide.Instance.CompleteStep(step, false);
                PlayerGuide.Instance.iIndex_1 = -1;
                PlayerGuide.Instance.iIndex_2 = -1;
                this.bSelected_1 = false;
                this.bSelected_2 = false;
                // If mainpage is null, the cells keep their guide display and the game state stays
                // at guiding.
                if (this.mainpage != null) 
                {
                    GameObject cell_1 = this.mainpage.GetCellControlByIndex(this.iIndex_1);
                    PublicFunction.SetCellShowInDefault(cell_1);
                    GameObject cell_2 = this.mainpage.GetCellControlByIndex(this.iIndex_2);
                    PublicFunction.SetCellShowInDefault(cell_2);
                    BattleMgr.Instance.SetGameState(EGameState.EGameState_playing);
                }
            }
        }
    }

    /// <summary>
    /// Same two-cell selection step as GuideData_Condition_1and1, but it guides cells 7 and 9 and
    /// opens on completion of "1and1" instead of at battle start.
    /// </summary>
    public class GuideData_Condition_2and2 : GuideData_Condition
    {
        private MainPageControl mainpage = null;
        private bool bSelected_1 = false;
        private bool bSelected_2 = false;
        private int iIndex_1 = -1;
        private int iIndex_2 = -1;

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            // Opens only while this step waits (GDTS_Open) and right after the step named "1and1"
            // completes. This chains it to GuideData_Condition_1and1.
            if (step.state == GuideData_TriigerState.GDTS_Open && stepname == "1and1")
            {
                PlayerGuide.Instance.OpenStep(step);
                BattleMgr.Instance.SetGameState(EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            GameObject mainpageobj = GameObject.FindGameObjectWithTag("MainPage");
            if (mainpageobj != null)
            {
                this.mainpage = mainpageobj.GetComponent<MainPageControl>();
            }

            // Cells 7 and 9 are highlighted and recorded locally and in PlayerGuide, which
            // completion resets to -1.
            GameObject cell_1 = this.mainpage.GetCellControlByIndex(7);
            PublicFunction.SetCellShowInGuide(cell_1);
            this.iIndex_1 = 7;
            PlayerGuide.Instance.iIndex_1 = 7;

            GameObject cell_2 = this.mainpage.GetCellControlByIndex(9);
            PublicFunction.SetCellShowInGuide(cell_2);
            this.iIndex_2 = 9;
            PlayerGuide.Instance.iIndex_2 = 9;              
        }

        public override void BattleCellClick_EventHandler(GuideData_StepInfo step, int iIndex, bool bSelected)
        {
            if (step == null)
            {
                return;
            }
            if (this.iIndex_1 == iIndex)
            {
                this.bSelected_1 = bSelected;
            }
            else if(this.iIndex_2 == iIndex)
            {
                this.bSelected_2 = bSelected;
            }

            // Completion works as in the 1and1 step: complete, clear the shared indices, reset the
            // flags, then restore the cells only if mainpage was found.
            if (bSelected_1 && bSelected_2) 
            {
                PlayerGuide.Instance.CompleteStep(step, false);
                PlayerGuide.Instance.iIndex_1 = -1;
                PlayerGuide.Instance.iIndex_2 = -1;
                bSelected_1 = false;
                bSelected_2 = false;
                if (this.mainpage != null)
                {
                    GameObject cell_1 = this.mainpage.GetCellControlByIndex(this.iIndex_1);
                    PublicFunction.SetCellShowInDefault(cell_1);
                    GameObject cell_2 = this.mainpage.GetCellControlByIndex(this.iIndex_2);
                    PublicFunction.SetCellShowInDefault(cell_2);
                    BattleMgr.Instance.SetGameState(EGameState.EGameState_playing);
                }
            }
        }
    }
}
