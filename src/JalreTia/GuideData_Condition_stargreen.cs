/*
 * First step of the star chain: a battle start on level 1 opens it and switches BattleMgr to
 * guiding. Guide opening marks cells 0 and 6, records them in PlayerGuide and points the arrow at
 * ObjAnimaltuzi. When both cells are selected at once the step completes, the shared indices are
 * cleared, the cells get their default look back and play resumes. Completing under the name
 * "stargreen" is what opens the starred step.
 */
namespace JalreTia
{
    using EvvaRo;
    using UnityEngine;

    public class GuideData_Condition_stargreen : GuideData_Condition
    {
        /// <summary>
        /// These are -1 until UIGuideOpen sets them to 0 and 6, and they keep those values after
        /// completion so the cells can be restored.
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
                // For example, selecting 0 and then 6 completes the step, but a deselection in
                // between resets that cell's flag and the step waits.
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
                    // Only PlayerGuide's copies are reset; this object's indices stay for the
                    // restyling below.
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

        public override void BattleStart_EventHandler(GuideData_StepInfo step, int iLevel)
        {
            if (iLevel == 1)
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
            GameObject objCell = this.mainpage.GetCellControlByIndex(0);
            PublicFunction.SetCellShowInGuide(objCell);
            this.iIndex_1 = 0;
            SingletonMono<PlayerGuide>.Instance.iIndex_1 = 0;
            GameObject objCell2 = this.mainpage.GetCellControlByIndex(6);
            PublicFunction.SetCellShowInGuide(objCell2);
            this.iIndex_2 = 6;
            SingletonMono<PlayerGuide>.Instance.iIndex_2 = 6;
            guide.ArrowFollowButton("ObjAnimaltuzi", false, false);
        }
    }
}
