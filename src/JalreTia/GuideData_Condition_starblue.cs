/*
 * Star step that opens when "starred" completes. It marks cells 2 and 4, shares their indices with
 * PlayerGuide and points the arrow at ObjAnimalciwei. Once both cells are selected together it
 * completes with CompleteStep(step, false), clears the shared indices and resumes playing. Its
 * completion under the name "starblue" is what opens starallopen.
 */
namespace JalreTia
{
    using EvvaRo;
    using UnityEngine;

    public class GuideData_Condition_starblue : GuideData_Condition
    {
        /// <summary>
        /// These are -1 until UIGuideOpen sets them to 2 and 4.
        /// </summary>
        private int iIndex_1 = -1;
        private int iIndex_2 = -1;
        private bool bSelected_1;
        private bool bSelected_2;
        public override void BattleCellClick_EventHandler(GuideData_StepInfo step, int iIndex, bool bSelected)
        {
            if (step != null)
            {
                // A deselection clears its flag, so the two selections must hold at the same time.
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
                    SingletonMono<PlayerGuide>.Instance.iIndex_1 = -1;
                    SingletonMono<PlayerGuide>.Instance.iIndex_2 = -1;
                    this.bSelected_1 = false;
                    this.bSelected_2 = false;
                    // No page is kept here, so the state switch does not depend on one, and this
                    // handler does not restyle the cells.
                    CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_playing);
                }
            }
        }

        public override void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
            // The step opens only when "starred" completes while this step is still Open.
            if ((step.state == GuideData_TriigerState.GDTS_Open) && (stepname == "starred"))
            {
                SingletonMono<PlayerGuide>.Instance.OpenStep(step);
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_guiding);
            }
        }

        public override void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
            // The page is looked up again on each call rather than kept in a field.
            MainPageControl mainpage = null;
            GameObject objMainPage = GameObject.FindGameObjectWithTag("MainPage");
            if (objMainPage != null)
            {
                mainpage = objMainPage.GetComponent<MainPageControl>();
            }
            GameObject objCell = mainpage.GetCellControlByIndex(2);
            PublicFunction.SetCellShowInGuide(objCell);
            this.iIndex_1 = 2;
            SingletonMono<PlayerGuide>.Instance.iIndex_1 = 2;
            GameObject objCell2 = mainpage.GetCellControlByIndex(4);
            PublicFunction.SetCellShowInGuide(objCell2);
            this.iIndex_2 = 4;
            SingletonMono<PlayerGuide>.Instance.iIndex_2 = 4;
            guide.ArrowFollowButton("ObjAnimalciwei", false, false);
        }
    }
}
