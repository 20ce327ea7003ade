/*
 * Star step that opens when the step named "stargreen" completes and switches BattleMgr to
 * guiding. Guide opening marks cells 1 and 7, records them in PlayerGuide and points the arrow at
 * ObjAnimallu. Once both cells are selected at the same time, it completes with CompleteStep(step,
 * false), clears the shared indices, restores the cells' default look and resumes playing.
 * Completing under the name "starred" is what opens the starblue step.
 */
namespace JalreTia
{
    using EvvaRo;
    using UnityEngine;

    public class GuideData_Condition_starred : GuideData_Condition
    {
        /// <summary>
        /// These are -1 until UIGuideOpen sets them to 1 and 7, and they are kept after completion
        /// for the restyling.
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
                // For example, selecting 1 and then 7 completes the step; selecting 1, deselecting
                // it and then selecting 7 leaves flag 1 false, so the step keeps waiting.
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
                    // Only PlayerGuide's copies go back to -1; the fields here still name cells 1
                    // and 7.
                    SingletonMono<PlayerGuide>.Instance.iIndex_1 = -1;
                    SingletonMono<PlayerGuide>.Instance.iIndex_2 = -1;
                    this.bSelected_1 = false;
                    this.bSelected_2 = false;
                    // Both the restyling and the return to playing depend on the page cached by
                    // UIGuideOpen.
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
            // The step is linked to "stargreen" by name and opens only while it is still
            // Open.
            if ((step.state == GuideData_TriigerState.GDTS_Open) && (stepname == "stargreen"))
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            // A failed tag lookup keeps the page cached by an earlier call.
            GameObject objMainPage = GameObject.FindGameObjectWithTag("MainPage");
            if (objMainPage != null)
            {
                this.mainpage = objMainPage.GetComponent<MainPageControl>();
            }
            GameObject objCell = this.mainpage.GetCellControlByIndex(1);
            PublicFunction.SetCellShowInGuide(objCell);
            this.iIndex_1 = 1;
            SingletonMono<PlayerGuide>.Instance.iIndex_1 = 1;
            GameObject objCell2 = this.mainpage.GetCellControlByIndex(7);
            PublicFunction.SetCellShowInGuide(objCell2);
            this.iIndex_2 = 7;
            SingletonMono<PlayerGuide>.Instance.iIndex_2 = 7;
            guide.ArrowFollowButton("ObjAnimallu", false, false);
        }
    }
}
