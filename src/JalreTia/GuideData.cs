/*
 * Holds the guide steps and their saved progress. HeroGuideData maps each GuideData_stepType to a
 * prefs key and a condition class name. The first time, it seeds every key with 0 in
 * ObscuredPrefs, then builds one GuideData_StepInfo per entry that holds the stored state. Each
 * step's InitCondition turns its class-name string into a GuideData_Condition subclass, whose
 * event handlers decide when the step opens and completes. SetStepState changes state in memory
 * only; it reaches storage through SaveGuideStep. InitList must run before anything else, and it
 * calls InitDic, CheckIfFirst, BuildGuideData and InitCondition in that order.
 */
namespace JalreTia
{
    using EvvaRo;
    using MelsaNo;
    using CodeStage.AntiCheat.ObscuredTypes;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Display options for one guide panel. The defaults show the panel, a button, an arrow of type
    /// "up" and the mask, with empty text and an arrow position of 0, 0.
    /// </summary>
    public class GuideData_ShowData
    {
        public string showText = string.Empty;
        public bool showbutton = true;
        public bool showArrow = true;
        public string arrowtype = "up";
        public bool panelShowUp = true;
        public bool showmask = true;
        public double ArrowPos_x;
        public double ArrowPos_y;
    }

    /// <summary>
    /// Base for every step condition. Each handler is an empty virtual, so a subclass overrides
    /// only the events it reacts to and the rest do nothing. The subclasses here open a step with
    /// PlayerGuide.OpenStep and finish it with CompleteStep, switching BattleMgr between the
    /// guiding and playing states.
    /// </summary>
    public class GuideData_Condition
    {
        public virtual void BattleCellClick_EventHandler(GuideData_StepInfo step, int iIndex, bool bSelected)
        {
        }

        public virtual void BattleStart_EventHandler(GuideData_StepInfo step, int iLevel)
        {
        }

        public virtual void ClickButton_EventHandler(GuideData_StepInfo step)
        {
        }

        public virtual void ClickFuncButton_EventHandler(GuideData_StepInfo step, GuidBtnType typeBtn, int iLevel)
        {
        }

        public virtual void CompleteStep_EventHandler(GuideData_StepInfo step, string stepname)
        {
        }

        public virtual void UIGuideOpen_EventHandler(GuideData_StepInfo step, UIGuide guide)
        {
        }

        public virtual void UIViewLoadEnd_EventHandler(GuideData_StepInfo step, WindowType typeView)
        {
        }
    }

    /// <summary>
    /// One guide step as held in memory: its trigger state, its prefs key name, its enum type, and
    /// the condition object that reacts to events for it.
    /// </summary>
    public class GuideData_StepInfo
    {
        public GuideData_TriigerState state;
        /// <summary>
        /// Serves both as the ObscuredPrefs key for the state and as the string that other
        /// conditions compare in CompleteStep_EventHandler; for example, the starred step waits for
        /// "stargreen".
        /// </summary>
        public string name;
        public GuideData_stepType steptype;
        public string showtext_json;
        /// <summary>
        /// Must equal one of the literals in InitCondition exactly, including case, or no condition
        /// is created.
        /// </summary>
        public string condition_type;
        public GuideData_Condition condition;

        /// <summary>
        /// Picks the condition class by exact string comparison and creates a fresh instance of it.
        /// A string with no match, including null, leaves condition unchanged, which for a step
        /// built by BuildGuideData means null. Each call replaces any earlier instance, discarding
        /// its cached cell indices and selection flags.
        /// </summary>
        public void InitCondition()
        {
            if (this.condition_type == "GuideData_Condition_1and1")
            {
                this.condition = new GuideData_Condition_1and1();
            }
            else if (this.condition_type == "GuideData_Condition_2and2")
            {
                this.condition = new GuideData_Condition_2and2();
            }
            else if (this.condition_type == "GuideData_Condition_3and3")
            {
                this.condition = new GuideData_Condition_3and3();
            }
            else if (this.condition_type == "GuideData_Condition_TargetScore")
            {
                this.condition = new GuideData_Condition_TargetScore();
            }
            else if (this.condition_type == "GuideData_Condition_stargreen")
            {
                this.condition = new GuideData_Condition_stargreen();
            }
            else if (this.condition_type == "GuideData_Condition_starred")
            {
                this.condition = new GuideData_Condition_starred();
            }
            else if (this.condition_type == "GuideData_Condition_starblue")
            {
                this.condition = new GuideData_Condition_starblue();
            }
            else if (this.condition_type == "GuideData_Condition_starallopen")
            {
                this.condition = new GuideData_Condition_starallopen();
            }
            else if (this.condition_type == "GuideData_Condition_Science2")
            {
                this.condition = new GuideData_Condition_Science2();
            }
            else if (this.condition_type == "GuideData_Condition_PropAKQ")
            {
                this.condition = new GuideData_Condition_PropAKQ();
            }
            else if (this.condition_type == "GuideData_Condition_PropAKQ2")
            {
                this.condition = new GuideData_Condition_PropAKQ2();
            }
            else if (this.condition_type == "GuideData_Condition_PropNCF")
            {
                this.condition = new GuideData_Condition_PropNCF();
            }
            else if (this.condition_type == "GuideData_Condition_PropNCF2")
            {
                this.condition = new GuideData_Condition_PropNCF2();
            }
            else if (this.condition_type == "GuideData_Condition_PropNCGS")
            {
                this.condition = new GuideData_Condition_PropNCGS();
            }
            else if (this.condition_type == "GuideData_Condition_PropNCGS2")
            {
                this.condition = new GuideData_Condition_PropNCGS2();
            }
            else if (this.condition_type == "GuideData_Condition_PropWMLM")
            {
                this.condition = new GuideData_Condition_PropWMLM();
            }
            else if (this.condition_type == "GuideData_Condition_PropWMLM2")
            {
                this.condition = new GuideData_Condition_PropWMLM2();
            }
            else if (this.condition_type == "GuideData_Condition_RankTotal")
            {
                this.condition = new GuideData_Condition_RankTotal();
            }
            else if (this.condition_type == "GuideData_Condition_RankOpenPrepare")
            {
                this.condition = new GuideData_Condition_RankOpenPrepare();
            }
            else if (this.condition_type == "GuideData_Condition_RankPlay")
            {
                this.condition = new GuideData_Condition_RankPlay();
            }
            else if (this.condition_type == "GuideData_Condition_RankLocalAward")
            {
                this.condition = new GuideData_Condition_RankLocalAward();
            }
            else if (this.condition_type == "GuideData_Condition_RankLocalAward2")
            {
                this.condition = new GuideData_Condition_RankLocalAward2();
            }
            else if (this.condition_type == "GuideData_Condition_Targetbox")
            {
                this.condition = new GuideData_Condition_Targetbox();
            }
            else if (this.condition_type == "GuideData_Condition_TargetCombo")
            {
                this.condition = new GuideData_Condition_TargetCombo();
            }
            else if (this.condition_type == "GuideData_Condition_rainbowand1")
            {
                this.condition = new GuideData_Condition_rainbowand1();
            }
            else if (this.condition_type == "GuideData_Condition_rainbowandrainbow")
            {
                this.condition = new GuideData_Condition_rainbowandrainbow();
            }
            else if (this.condition_type == "GuideData_Condition_ScienceEx1")
            {
                this.condition = new GuideData_Condition_ScienceEx1();
            }
            else if (this.condition_type == "GuideData_Condition_ScienceEx2")
            {
                this.condition = new GuideData_Condition_ScienceEx2();
            }
            else if (this.condition_type == "GuideData_Condition_ChallengeLevel1")
            {
                this.condition = new GuideData_Condition_ChallengeLevel1();
            }
            else if (this.condition_type == "GuideData_Condition_ChallengeLevel2")
            {
                this.condition = new GuideData_Condition_ChallengeLevel2();
            }
        }
    }

    /// <summary>
    /// Pairs a step's prefs key with the class-name string that InitCondition recognises.
    /// </summary>
    public class HeroGuideDataHelp
    {
        public string stepname = string.Empty;
        public string stepcondition = string.Empty;
        public HeroGuideDataHelp(string name, string condition)
        {
            this.stepname = name;
            this.stepcondition = condition;
        }
    }

    public class HeroGuideData
    {
        /// <summary>
        /// Defines which steps exist. Every other method iterates this dictionary or the list built
        /// from it, so InitDic must fill it first.
        /// </summary>
        private Dictionary<GuideData_stepType, HeroGuideDataHelp> type2nameDic = new Dictionary<GuideData_stepType, HeroGuideDataHelp>();
        /// <summary>
        /// Set once BuildGuideData has run, so a second call does not append duplicate steps.
        /// </summary>
        private bool bInitData;
        /// <summary>
        /// Public and assignable, which is why the lookups test it for null.
        /// </summary>
        public List<GuideData_StepInfo> list_info = new List<GuideData_StepInfo>();

        /// <summary>
        /// Creates one StepInfo per dictionary entry, reading its state from the int stored under
        /// stepname. Conditions are attached later by InitList.
        /// </summary>
        private void BuildGuideData()
        {
            if (!this.bInitData)
            {
                foreach (KeyValuePair<GuideData_stepType, HeroGuideDataHelp> pair in this.type2nameDic)
                {
                    // The stored int is cast straight to the enum. A freshly seeded key holds 0,
                    // so such a step starts as the enum member whose value is 0.
                    GuideData_TriigerState state = (GuideData_TriigerState) ObscuredPrefs.GetInt(pair.Value.stepname);
                    GuideData_StepInfo item = new GuideData_StepInfo();
                    item.state = state;
                    item.name = pair.Value.stepname;
                    item.condition_type = pair.Value.stepcondition;
                    item.steptype = pair.Key;
                    this.list_info.Add(item);
                }
                this.bInitData = true;
            }
        }

        /// <summary>
        /// The "buidguidedata" flag defaults to 0 when absent, so seeding happens only while the
        /// flag is unset.
        /// </summary>
        private void CheckIfFirst()
        {
            if (ObscuredPrefs.GetInt("buidguidedata", 0) == 0)
            {
                this.CreateGuideData();
            }
        }

        /// <summary>
        /// Writes 0 to every step key and raises the flag last. If seeding stops partway, the flag
        /// is still 0 and the next CheckIfFirst seeds again.
        /// </summary>
        private void CreateGuideData()
        {
            foreach (KeyValuePair<GuideData_stepType, HeroGuideDataHelp> pair in this.type2nameDic)
            {
                ObscuredPrefs.SetInt(pair.Value.stepname, 0);
            }
            ObscuredPrefs.SetInt("buidguidedata", 1);
        }

        /// <summary>
        /// Linear search that returns the state of the first step with this name, or GDTS_Unknow
        /// when no step matches or list_info is null.
        /// </summary>
        public GuideData_TriigerState GetStepState(string name)
        {
            GuideData_TriigerState state = GuideData_TriigerState.GDTS_Unknow;
            if (this.list_info != null)
            {
                foreach (GuideData_StepInfo info in this.list_info)
                {
                    if (info.name == name)
                    {
                        state = info.state;
                        break;
                    }
                }
            }
            return state;
        }

        /// <summary>
        /// The same search keyed by enum type; SaveGuideStep uses it to read the value it stores.
        /// </summary>
        public GuideData_TriigerState GetStepState(GuideData_stepType steptype)
        {
            GuideData_TriigerState state = GuideData_TriigerState.GDTS_Unknow;
            if (this.list_info != null)
            {
                foreach (GuideData_StepInfo info in this.list_info)
                {
                    if (info.steptype == steptype)
                    {
                        state = info.state;
                        break;
                    }
                }
            }
            return state;
        }

        /// <summary>
        /// Registers the 30 steps. Add throws on a repeated key, so this can run only once per
        /// instance, and each key name must be unique because it is also the prefs key. A new step
        /// needs an entry here and a matching branch in InitCondition.
        /// </summary>
        private void InitDic()
        {
            this.type2nameDic.Add(GuideData_stepType.Type_1and1, new HeroGuideDataHelp("1and1", "GuideData_Condition_1and1"));
            this.type2nameDic.Add(GuideData_stepType.Type_2and2, new HeroGuideDataHelp("2and2", "GuideData_Condition_2and2"));
            this.type2nameDic.Add(GuideData_stepType.Type_3and3, new HeroGuideDataHelp("3and3", "GuideData_Condition_3and3"));
            this.type2nameDic.Add(GuideData_stepType.Type_targetscore, new HeroGuideDataHelp("targetscore", "GuideData_Condition_TargetScore"));
            this.type2nameDic.Add(GuideData_stepType.Type_stargreen, new HeroGuideDataHelp("stargreen", "GuideData_Condition_stargreen"));
            this.type2nameDic.Add(GuideData_stepType.Type_starred, new HeroGuideDataHelp("starred", "GuideData_Condition_starred"));
            this.type2nameDic.Add(GuideData_stepType.Type_starblue, new HeroGuideDataHelp("starblue", "GuideData_Condition_starblue"));
            this.type2nameDic.Add(GuideData_stepType.Type_starallopen, new HeroGuideDataHelp("starallopen", "GuideData_Condition_starallopen"));
            this.type2nameDic.Add(GuideData_stepType.Type_targetbox, new HeroGuideDataHelp("targetbox", "GuideData_Condition_Targetbox"));
            this.type2nameDic.Add(GuideData_stepType.Type_targetcombo, new HeroGuideDataHelp("targetcombo", "GuideData_Condition_TargetCombo"));
            this.type2nameDic.Add(GuideData_stepType.Type_science2, new HeroGuideDataHelp("science2", "GuideData_Condition_Science2"));
            this.type2nameDic.Add(GuideData_stepType.Type_usepropAKQ, new HeroGuideDataHelp("usepropAKQ", "GuideData_Condition_PropAKQ"));
            this.type2nameDic.Add(GuideData_stepType.Type_usepropAKQ2, new HeroGuideDataHelp("usepropAKQ2", "GuideData_Condition_PropAKQ2"));
            this.type2nameDic.Add(GuideData_stepType.Type_usepropWMLM, new HeroGuideDataHelp("usepropWMLM", "GuideData_Condition_PropWMLM"));
            this.type2nameDic.Add(GuideData_stepType.Type_usepropWMLM2, new HeroGuideDataHelp("usepropWMLM2", "GuideData_Condition_PropWMLM2"));
            this.type2nameDic.Add(GuideData_stepType.Type_usepropNCGS, new HeroGuideDataHelp("usepropNCGS", "GuideData_Condition_PropNCGS"));
            this.type2nameDic.Add(GuideData_stepType.Type_usepropNCGS2, new HeroGuideDataHelp("usepropNCGS2", "GuideData_Condition_PropNCGS2"));
            this.type2nameDic.Add(GuideData_stepType.Type_usepropNCF, new HeroGuideDataHelp("usepropNCF", "GuideData_Condition_PropNCF"));
            this.type2nameDic.Add(GuideData_stepType.Type_usepropNCF2, new HeroGuideDataHelp("usepropNCF2", "GuideData_Condition_PropNCF2"));
            this.type2nameDic.Add(GuideData_stepType.Type_ranktotal, new HeroGuideDataHelp("ranktotal", "GuideData_Condition_RankTotal"));
            this.type2nameDic.Add(GuideData_stepType.Type_rankopenprepare, new HeroGuideDataHelp("rankopenprepare", "GuideData_Condition_RankOpenPrepare"));
            this.type2nameDic.Add(GuideData_stepType.Type_rankplay, new HeroGuideDataHelp("rankplay", "GuideData_Condition_RankPlay"));
            this.type2nameDic.Add(GuideData_stepType.Type_ranklocalaward, new HeroGuideDataHelp("ranklocalaward", "GuideData_Condition_RankLocalAward"));
            this.type2nameDic.Add(GuideData_stepType.Type_ranklocalaward2, new HeroGuideDataHelp("ranklocalaward2", "GuideData_Condition_RankLocalAward2"));
            this.type2nameDic.Add(GuideData_stepType.Type_rainbowand1, new HeroGuideDataHelp("rainbowand1", "GuideData_Condition_rainbowand1"));
            this.type2nameDic.Add(GuideData_stepType.Type_rainbowandrainbow, new HeroGuideDataHelp("rainbowandrainbow", "GuideData_Condition_rainbowandrainbow"));
            this.type2nameDic.Add(GuideData_stepType.Type_scienceex1, new HeroGuideDataHelp("scienceex1", "GuideData_Condition_ScienceEx1"));
            this.type2nameDic.Add(GuideData_stepType.Type_scienceex2, new HeroGuideDataHelp("scienceex2", "GuideData_Condition_ScienceEx2"));
            this.type2nameDic.Add(GuideData_stepType.Type_challengelevel1, new HeroGuideDataHelp("challengelevel1", "GuideData_Condition_ChallengeLevel1"));
            this.type2nameDic.Add(GuideData_stepType.Type_challengelevel2, new HeroGuideDataHelp("challengelevel2", "GuideData_Condition_ChallengeLevel2"));
        }

        /// <summary>
        /// The order matters: seeding and building both read the dictionary, and InitCondition
        /// needs the built list. Because InitDic uses Add, a second InitList on the same object
        /// throws.
        /// </summary>
        public void InitList()
        {
            this.InitDic();
            this.CheckIfFirst();
            this.BuildGuideData();
            foreach (GuideData_StepInfo info in this.list_info)
            {
                if (info != null)
                {
                    info.InitCondition();
                }
            }
            // Second pass: looks for steps whose condition_type matched no branch in InitCondition
            // and logs an error for each one.
            foreach (GuideData_StepInfo info in this.list_info)
            {
                if ((info != null) && (info.condition == null))
                {
                    Debug.LogError("错误，未初始化");
                    this.list_info.Remove(info);
                }
            }
        }

        /// <summary>
        /// Stores the in-memory state of one step under its stepname. A type missing from the
        /// dictionary writes nothing; a type in the dictionary but not in list_info writes the
        /// GDTS_Unknow value.
        /// </summary>
        public void SaveGuideStep(GuideData_stepType steptype)
        {
            foreach (KeyValuePair<GuideData_stepType, HeroGuideDataHelp> pair in this.type2nameDic)
            {
                if (pair.Key == steptype)
                {
                    // Stored as the enum's int value, the same encoding BuildGuideData reads back.
                    ObscuredPrefs.SetInt(pair.Value.stepname, (int) this.GetStepState(steptype));
                }
            }
        }

        /// <summary>
        /// Changes only the in-memory state of the first step with this name. Nothing is stored
        /// until SaveGuideStep is called for its type, and an unknown name is ignored.
        /// </summary>
        public void SetStepState(string name, GuideData_TriigerState state)
        {
            if (this.list_info != null)
            {
                foreach (GuideData_StepInfo info in this.list_info)
                {
                    if (info.name == name)
                    {
                        info.state = state;
                        break;
                    }
                }
            }
        }
    }
}
