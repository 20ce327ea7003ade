/*
 * Runs the player tutorial: it holds the guide steps and their trigger states, routes game events
 * to the steps' condition objects, and shows the opened step in the guide window. OpenStep queues
 * one step in NeedOpenStep and makes it current; the next Update hands it to
 * UIGuide.RefreshAllInfo, opening the guide window the first time, and sets bGuideing.
 * CompleteStep marks the current step Close, saves it, removes the window's clones and stores the
 * step name, which Update then passes to OnCompleteStep. Each event dispatcher sends to the
 * current step alone when there is one, otherwise to the steps in Open state.
 */
using System.Collections.Generic;
using System.Collections;

using CodeStage.AntiCheat.ObscuredTypes;
using EvvaRo;


using UnityEngine;

using LitJson;

namespace JalreTia
{
    public class PlayerGuide : SingletonMono<PlayerGuide>, EvvaRo.IUnDestroyable
    {


        /// <summary>
        /// Stays null until OnHeroLogin runs; the event dispatchers and the step-state accessors do
        /// nothing, or return Unknow, while it is null.
        /// </summary>
        private HeroGuideData heroguidedata;//玩家的json数据

        private GuideData_StepInfo currentStep;//当前的Step

        /// <summary>
        /// Holds at most one step waiting to be shown; OpenStep refuses new steps while it is set,
        /// and UpdateOpenGuide clears it once the window shows the step.
        /// </summary>
        public GuideData_StepInfo NeedOpenStep = null;//需要打开的Step

        public GuideData_StepInfo CurrentStep
        {
            get { return currentStep; }
        }

        private EvvaRo.Window winGuideMain;//面板

        private UIGuide scptUIGuide;//面板的脚本

        /// <summary>
        /// True from the moment UpdateOpenGuide shows a step until CompleteStep or CloseStep ends
        /// it; while true, queued steps and the completion broadcast in Update both wait.
        /// </summary>
        private bool bGuideing = false;//是否引导中

        public int iIndex_1 = -1;

        public int iIndex_2 = -1;

        /// <summary>
        /// Name of the step just completed; Update broadcasts it once guiding has ended and then
        /// resets it to empty.
        /// </summary>
        public string stepComplete_Name = string.Empty;


        public void InitGuide()
        {
            // Fresh guide data is made only when the "guiddata" key is absent from ObscuredPrefs;
            // with the key present this call leaves heroguidedata as it was.
            if (!ObscuredPrefs.HasKey("guiddata"))
                OnHeroLogin();
        }
        
        public void OnHeroLogin()
        {
            // Clears the current step and rebuilds the step list through InitList, so every step
            // starts from the states InitList gives it.
            currentStep = null;

            heroguidedata = new HeroGuideData();
            heroguidedata.InitList();
        }
        //更新step状态保存
        public void SaveJson(GuideData_stepType stepType)
        {
            // Needs heroguidedata to exist, so OnHeroLogin must have run before any step is saved.
            heroguidedata.SaveGuideStep(stepType);
        }

        //打开引导步骤
        public void OpenStep(GuideData_StepInfo info)
        {
            // Only a step in Open state is taken, and only while no other step is queued; a
            // refused step keeps its Open state. Setting currentStep here at once makes later
            // events go to this step alone.
            if (info.state == GuideData_TriigerState.GDTS_Open 
                && NeedOpenStep == null)
            {
                currentStep = info;
                info.state = GuideData_TriigerState.GDTS_Opening;
                NeedOpenStep = info;
            }
        }

        //关闭引导步骤
        public void CloseStep(GuideData_StepInfo info)
        {
            // A step still waiting in the queue is dropped and marked Open again. A step already
            // on screen is marked Open, and the window is hidden without saving.
            if (NeedOpenStep == info)
            {
                NeedOpenStep = null;
                info.state = GuideData_TriigerState.GDTS_Open;
                currentStep = null;
            }
            else if(info == currentStep && info.state == GuideData_TriigerState.GDTS_Opening)
            {
                info.state = GuideData_TriigerState.GDTS_Open;
                // The window is made inactive but kept, so the next UpdateOpenGuide reuses it.
                NGUITools.SetActive(winGuideMain.gameObject, false);
                currentStep = null;
                bGuideing = false;
            }
        }
        //返回步骤状态
        public GuideData_TriigerState GetStepState(string name)
        {
            // Falls back to Unknow when no guide data has been created yet.
            GuideData_TriigerState state = GuideData_TriigerState.GDTS_Unknow;

            if (heroguidedata != null)
            {
                return heroguidedata.GetStepState(name);
            }

            return state;
        }
        //设置步骤状态
        public void SetStepState(string name,GuideData_TriigerState state)
        {
            if (heroguidedata != null)
            {
                heroguidedata.SetStepState(name,state);
            }
        }
        //完成步骤
        public void CompleteStep(GuideData_StepInfo info,bool bDirectet)
        {
            if (info == currentStep)
            {
                // A step marked Done by SetStepHaveDone can still be completed here, as can one on
                // screen in Opening state; any other state, or a step that is not current, is
                // ignored.
                if (info.state == GuideData_TriigerState.GDTS_Opening || info.state == GuideData_TriigerState.GDTS_Done)
                {
                    currentStep = null;
                    info.state = GuideData_TriigerState.GDTS_Close;
                    // Clones are destroyed before the window is hidden; bDirectet true hides the
                    // whole guide object, false only its objMain part.
                    scptUIGuide.DestroyAllCloneOjbs();
                    SaveJson(info.steptype);
                    scptUIGuide.CloseCurGuide(bDirectet);
                    bGuideing = false;

                    // Broadcast later by Update, not here, so handlers run after this completion
                    // has fully reset the state.
                    stepComplete_Name = info.name;
                }
            }
        }

        public void SetStepHaveDone(GuideData_StepInfo info)
        {
            // Marks and saves the step without clearing currentStep or the window, so the step
            // stays on screen until CompleteStep closes it.
            info.state = GuideData_TriigerState.GDTS_Done;
            SaveJson(info.steptype);
        }

        // 完成引导步骤
        public void CompleteStep(GuideData_StepInfo info)
        {
            // Closes directly, hiding the whole guide object.
            CompleteStep(info,true);
        }

        void Update()
        {
            // Waits while a step is on screen; the stored name is kept for a later frame.
            if (!bGuideing && stepComplete_Name != string.Empty)
            {
                OnCompleteStep(stepComplete_Name);
                stepComplete_Name = string.Empty;
            }

            // Runs after the completion broadcast, so a step opened in response to it is shown in
            // this same Update.
            UpdateOpenGuide();
        }

        IEnumerator SendGuideCptMsg()
        {
            // Yielding a plain number pauses the coroutine for one frame; the stored name is then
            // broadcast but not cleared.
            yield return 10;

            Debug.Log("发送引导完成事件");
            OnCompleteStep(stepComplete_Name);
        }

        //打开引导
        void UpdateOpenGuide()
        {
            if (!bGuideing && NeedOpenStep != null)
            {
                // The window is opened once and reused; later steps only refresh its contents. If
                // the UIGuide script is missing the step stays queued and the next Update tries
                // again.
                if(winGuideMain == null || scptUIGuide == null)
                {
                    winGuideMain = CxSingleton<WindowManager>.Instance.OpenNewWindow(EvvaRo.WindowType.UIGudeMain);
                    winGuideMain.style = WindowActionStyle.None;
                    winGuideMain.Open();
                    scptUIGuide = winGuideMain.gameObject.GetComponent<UIGuide>();
                    if (scptUIGuide == null)
                    {
                        Debug.LogError(" UIGuide can't find!" );
                        return;
                    }
                }
                // RefreshAllInfo ends by calling OnOpenGuideWindow, which reaches currentStep
                // because OpenStep already set it; NeedOpenStep and bGuideing change only after
                // that call.
                scptUIGuide.RefreshAllInfo(NeedOpenStep);
                NeedOpenStep = null;
                bGuideing = true;
            }

        }
        //设置高亮
        public void SetHightLightByTag(string strBtnTag)
        {
            // These forwarding methods do nothing until UpdateOpenGuide has first found the
            // UIGuide script.
            if (scptUIGuide != null)
            {
                scptUIGuide.SetHightLightByTag(strBtnTag);
            }
        }

        public void ArrowFollowButton(string strBtnTag, bool bSrcTwnReStart, bool bShowArrowAndLight)
        {
            if (scptUIGuide != null)
            {
                scptUIGuide.ArrowFollowButton(strBtnTag, bSrcTwnReStart, bShowArrowAndLight);
            }
        }
        //箭头跟随按钮
        public void ArrowFollowButton(string objTag)
        {
            if (scptUIGuide != null)
            {
                scptUIGuide.ArrowFollowButton(objTag);
            }
        }

        public void ArrowFollowButtonRank(string objTag)
        {
            if (scptUIGuide != null)
            {
                scptUIGuide.ArrowFollowButtonRank(objTag);
            }
        }

        public void ArrowFollowPropCell(Transform tranPropCell)
        {
            if (scptUIGuide != null)
            {
                scptUIGuide.ArrowFollowPropCell(tranPropCell);
            }
        }

        public void ArrowFollowScienceCell(Transform tranScienceCell)
        {
            if (scptUIGuide != null)
            {
                scptUIGuide.ArrowFollowScienceCell(tranScienceCell);
            }
        }

        /// <summary>
        /// 按钮点击事件 处理引导步骤响应
        /// </summary>

        public void OnClickButton()
        {
            // With a current step, only that step gets the event. Otherwise waiting steps are
            // offered it in list order, and the loop stops once one of them sets currentStep
            // through OpenStep.
            if (heroguidedata != null && heroguidedata.list_info != null && heroguidedata.list_info.Count > 0)
            {
                if (currentStep != null)
                {
                    currentStep.condition.ClickButton_EventHandler(currentStep);
                }
                else
                {
                    foreach(GuideData_StepInfo info in heroguidedata.list_info)
                    {
                        if (info.state == GuideData_TriigerState.GDTS_Open)
                        {
                            info.condition.ClickButton_EventHandler(info);
                        }
                        if (currentStep != null)
                        {
                            break;
                        }
                    }
                }
            }
        }

        public void OnBattleStart(int iLevel)
        {
            if (heroguidedata != null && heroguidedata.list_info != null && heroguidedata.list_info.Count > 0)
            {
                if (currentStep != null)
                {
                    currentStep.condition.BattleStart_EventHandler(currentStep, iLevel);
                }
                else
                {
                    foreach (GuideData_StepInfo info in heroguidedata.list_info)
                    {
                        if (info.state == GuideData_TriigerState.GDTS_Open)
                        {
                            info.condition.BattleStart_EventHandler(info, iLevel);
                        }

                        // Stops at the first step whose handler opened through OpenStep, so one
                        // battle start opens at most one step.
                        if (currentStep != null)
                        {
                            break;
                        }
                    }
                }
            }
        }

        public void OnOpenGuideWindow()
        {
            if (heroguidedata != null && heroguidedata.list_info != null && heroguidedata.list_info.Count > 0)
            {
                if (currentStep != null)
                {
                    // The UIGuide script is passed along so the handler can place the arrow,
                    // highlight and clones in the window just refreshed.
                    currentStep.condition.UIGuideOpen_EventHandler(currentStep, scptUIGuide);
                }
                else
                {
                    foreach (GuideData_StepInfo info in heroguidedata.list_info)
                    {
                        if (info.state == GuideData_TriigerState.GDTS_Open)
                        {
                            info.condition.UIGuideOpen_EventHandler(info, scptUIGuide);
                        }

                        if (currentStep != null)
                        {
                            break;
                        }
                    }
                }
            }
        }

        public void OnBattleCellClick(int iIndex,bool bSelected)
        {
            if (heroguidedata != null && heroguidedata.list_info != null && heroguidedata.list_info.Count > 0)
            {
                if (currentStep != null)
                {
                    currentStep.condition.BattleCellClick_EventHandler(currentStep, iIndex, bSelected);
                }
                else
                {
                    foreach (GuideData_StepInfo info in heroguidedata.list_info)
                    {
                        if (info.state == GuideData_TriigerState.GDTS_Open)
                        {
                            // This loop has no early break, unlike the other dispatchers.
                            info.condition.BattleCellClick_EventHandler(info, iIndex, bSelected);
                        }
                    }
                }
            }
        }

        public void OnCompleteStep(string name)
        {
            if (heroguidedata != null && heroguidedata.list_info != null && heroguidedata.list_info.Count > 0)
            {
                if (currentStep != null)
                {
                    currentStep.condition.CompleteStep_EventHandler(currentStep, name);
                }
                else
                {
                    // There is no break here, so every waiting step sees the completion name, even
                    // after one of them opens.
                    foreach (GuideData_StepInfo info in heroguidedata.list_info)
                    {
                        if (info.state == GuideData_TriigerState.GDTS_Open)
                        {
                            info.condition.CompleteStep_EventHandler(info, name);
                        }
                    }
                }
            }
        }

        public void OnClickFuncBtn(MelsaNo.GuidBtnType eType,int iLevel)
        {
            if (heroguidedata != null && heroguidedata.list_info != null && heroguidedata.list_info.Count > 0)
            {
                if (currentStep != null)
                {
                    // iLevel is -1 when the caller uses the overload without a level.
                    currentStep.condition.ClickFuncButton_EventHandler(currentStep, eType,iLevel);
                }
                else
                {
                    foreach (GuideData_StepInfo info in heroguidedata.list_info)
                    {
                        if (info.state == GuideData_TriigerState.GDTS_Open)
                        {
                            info.condition.ClickFuncButton_EventHandler(info, eType, iLevel);
                        }

                        if (currentStep != null)
                        {
                            break;
                        }
                    }
                }
            }
        }

        public void OnClickFuncBtn(MelsaNo.GuidBtnType eType)
        {
            OnClickFuncBtn(eType, -1);
        }


        public void OnUIViewLoadEnd(EvvaRo.WindowType type)
        {
            if (heroguidedata != null && heroguidedata.list_info != null && heroguidedata.list_info.Count > 0)
            {
                if (currentStep != null)
                {
                    currentStep.condition.UIViewLoadEnd_EventHandler(currentStep, type);
                }
                else
                {
                    foreach (GuideData_StepInfo info in heroguidedata.list_info)
                    {
                        if (info.state == GuideData_TriigerState.GDTS_Open)
                        {
                            info.condition.UIViewLoadEnd_EventHandler(info, type);
                        }

                        if (currentStep != null)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
