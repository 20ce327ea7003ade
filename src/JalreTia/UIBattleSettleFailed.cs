/*
 * Shows the failure screen for a lost level. Start plays the failure sound and calls RefreshInfo.
 * RefreshInfo takes the pass type from BattleMgr's level config, or keeps Classics when there is
 * no config. It activates the matching goal panel, writes the level, the best score and this
 * turn's score, and then RefreshDetailInfo fills that panel with progress against the config's
 * targets. The close and retry buttons both load the level scene, and retry also sets
 * BattleMgr.bReOpenCurLevel. The science button opens a modal window. OnDestroy clears the battle
 * result in BattleMgr.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;

namespace JalreTia {
	public class UIBattleSettleFailed : MonoBehaviour {
		public	UILabel		lable_level;
		/// <summary>
		/// At most one of these three panels is turned on by RefreshInfo, chosen by the pass type.
		/// An unlisted type leaves all three as they are in the scene.
		/// </summary>
		public	GameObject	objClassis;
		public	GameObject	objCombo;
		public	GameObject	objDestroyStar;
		public	UILabel		lable_maxscore;
		public	UILabel		lable_thisturnscore;
		public	UILabel		lable_calssis_score;
		/// <summary>
		/// Each of these labels shows "collected/required" for one star colour. Shortfalls are
		/// wrapped in red markup.
		/// </summary>
		public	UILabel		lable_destroystar_red;
		public	UILabel		lalbe_destroystar_green;
		public	UILabel		lalbe_destroystar_blue;
		/// <summary>
		/// The slider and the label both show combo progress: the slider as a 0..1 fraction and the
		/// label as a percentage.
		/// </summary>
		public	UISlider	slider_combo_per;
		public	UILabel		lable_combo_per;
		/// <summary>
		/// Stays Classics when there is no level config; the Classics goal label is then left as it is.
		/// </summary>
		private MelsaNo.EBattleScenePassType levletype = MelsaNo.EBattleScenePassType.BSPT_Classics;
		// Use this for initialization
		void Start () 
		{
			SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect (MelsaNo.ESoundType.ESound_battle_failed);
			RefreshInfo ();

		}
		
		// Update is called once per frame
		void Update () {
			
		}

		public void RefreshInfo()
		{
			if (CxSingleton<BattleMgr>.Instance.levelconfig != null) {
				levletype = CxSingleton<BattleMgr>.Instance.levelconfig.levletype;
			}
			if (lable_level != null) {
				// Shown one-based, like the victory screen.
				lable_level.text = "关卡 " + (CxSingleton<BattleMgr>.Instance.iCurChaLevel + 1).ToString();
			}
			switch (levletype) {
			case MelsaNo.EBattleScenePassType.BSPT_Classics:
					NGUITools.SetActive (objClassis, true);
					NGUITools.SetActive (objCombo, false);
					NGUITools.SetActive (objDestroyStar, false);
					break;
			case MelsaNo.EBattleScenePassType.BSPT_Destroystars:
					NGUITools.SetActive (objClassis, false);
					NGUITools.SetActive (objCombo, false);
					NGUITools.SetActive (objDestroyStar, true);
					break;
			case MelsaNo.EBattleScenePassType.BSPT_Combo:
					NGUITools.SetActive (objClassis, false);
					NGUITools.SetActive (objCombo, true);
					NGUITools.SetActive (objDestroyStar, false);
					break;
				default:
					break;
			}

			if (lable_maxscore != null && CxSingleton<BattleMgr>.Instance.infocell != null) {
				lable_maxscore.text = string.Format ("最高分: {0}", CxSingleton<BattleMgr>.Instance.infocell.iMaxScore.ToString ());
			}
			if (lable_thisturnscore != null) {
				lable_thisturnscore.text = string.Format ("当前得分:{0}", CxSingleton<BattleMgr>.Instance.iTotalScore.ToString ());
			}

			// The resolved type is passed on so the detail text matches the panel switched on
			// above.
			RefreshDetailInfo (levletype);
		}
		private void RefreshDetailInfo(MelsaNo.EBattleScenePassType levletype)
		{
			switch (levletype) {
			case MelsaNo.EBattleScenePassType.BSPT_Classics:
					if (lable_calssis_score != null && CxSingleton<BattleMgr>.Instance.levelconfig != null) {
						// The Classics panel shows the pass score the config requires, not the
						// player's score.
						lable_calssis_score.text = CxSingleton<BattleMgr>.Instance.levelconfig.iClassics_passscore.ToString ();
					}
					break;
			case MelsaNo.EBattleScenePassType.BSPT_Destroystars:
					if (lalbe_destroystar_green != null) {
						// NGUI colour markup: [FF0000] starts red text and [-] ends it. For
						// example, 3 collected of 5 needed gives "[FF0000]3[-]/5", while 5 of 5
						// gives "5/5".
						if (CxSingleton<BattleMgr>.Instance.iDestroyStar_Green < CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_greenstar) {
							lalbe_destroystar_green.text = "[FF0000]" + CxSingleton<BattleMgr>.Instance.iDestroyStar_Green.ToString () + "[-]/" + CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_greenstar.ToString ();
						} else {
							lalbe_destroystar_green.text = CxSingleton<BattleMgr>.Instance.iDestroyStar_Green.ToString () + "/" + CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_greenstar.ToString ();
						}
					}
					if (lalbe_destroystar_blue != null) {
						// Blue follows the same rule: red count when below the requirement.
						if(	CxSingleton<BattleMgr>.Instance.iDestroyStar_Blue<CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_bluestar)
						{
							lalbe_destroystar_blue.text="[FF0000]" + CxSingleton<BattleMgr>.Instance.iDestroyStar_Blue.ToString ()+"[-]/" +CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_bluestar.ToString ();
						}else
						{
							lalbe_destroystar_blue.text= CxSingleton<BattleMgr>.Instance.iDestroyStar_Blue.ToString ()+"/" +CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_bluestar.ToString ();
						}
					}
					if (lable_destroystar_red != null) {
						// Red follows the same rule.
						if( CxSingleton<BattleMgr>.Instance.iDestroyStar_Red<CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_redstar)
						{
							lable_destroystar_red.text= "[FF0000]" +CxSingleton<BattleMgr>.Instance.iDestroyStar_Red.ToString ()+"[-]/" +CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_redstar.ToString ();
						}else
						{
							lable_destroystar_red.text= CxSingleton<BattleMgr>.Instance.iDestroyStar_Red.ToString ()+"/" +CxSingleton<BattleMgr>.Instance.levelconfig.iDestroyStar_redstar.ToString ();
						}
					}
					break;
			case MelsaNo.EBattleScenePassType.BSPT_Combo:
					if (lable_combo_per != null) {
						// Combo total over the required combo score, as a percentage with two
						// decimals. For example, 30 of 120 shows "25.00%".
						lable_combo_per.text = ((float)CxSingleton<BattleMgr>.Instance.iComboTotalScore / (float)CxSingleton<BattleMgr>.Instance.levelconfig.iCombo_score * 100.0f).ToString ("F2");
						lable_combo_per.text += "%"; 
					}
					if (slider_combo_per != null) {
						// The same ratio without the ×100, so 30 of 120 sets the slider to 0.25.
						slider_combo_per.value = (float)CxSingleton<BattleMgr>.Instance.iComboTotalScore / (float)CxSingleton<BattleMgr>.Instance.levelconfig.iCombo_score;
					}
						break;
				default:
						break;
			}
		}
		public void BtnClickCloseMyself()
		{
			CxSingleton<GameSceneMgr>.Instance.LoadScreen (MelsaNo.ESceneType.ESceneType_Level);
		}
		public void BtnClickReTryLevel()
		{
			// Retry differs from closing only in setting bReOpenCurLevel after the level scene
			// load is requested.
			CxSingleton<GameSceneMgr>.Instance.LoadScreen (MelsaNo.ESceneType.ESceneType_Level);
			CxSingleton<BattleMgr>.Instance.bReOpenCurLevel=true;
		}
        public void BtnClickOpenScience()
        {
            // Opens the ScienceShow window as modal, with no action style, before Open is called.
            Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(EvvaRo.WindowType.ScienceShow, Window.Modal);
            window.style = WindowActionStyle.None;
            window.Open();
        }
		void OnDestroy()
		{
			CxSingleton<BattleMgr>.Instance.ClearBattleResult ();
		}
	}
}
