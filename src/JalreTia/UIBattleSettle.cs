/*
 * Shows the victory settlement screen from the battle result held in BattleMgr. Start plays the
 * success sound, reads the level index, fills the labels, sets the star sprites, and schedules
 * ShowScoreEx after fDelayToShowScore seconds. ShowScoreEx then lets Update count the score label
 * up from the normal score to the total score. OnDestroy clears the battle result, so every value
 * is read while the screen is alive. GotoLevelScene leaves for the level scene and tells it
 * whether to reopen the rank view.
 */
using UnityEngine;
using EvvaRo;

namespace JalreTia
{
	public class UIBattleSettle : MonoBehaviour
	{

		/// <summary>
		/// RefreshStars turns these on as a group in order: one star lights spriteStar1, two add
		/// spriteStar2, and three add spriteStar3.
		/// </summary>
		public UISprite spriteStar1;
		public UISprite spriteStar2;
		public UISprite spriteStar3;
		public UILabel lable_levle;
		public UILabel lable_score;
		public UILabel lable_peiduidefen;
		public UILabel lable_comboscoreex;
		public UILabel lable_maxlianji;
		public UILabel lable_playtime;
		public UILabel lable_scoreaddition;
		public UILabel lable_maxscore;
		public UISprite sprite_maxscore_new;
		public UILabel lable_scoreAddition_science;
		/// <summary>
		/// Zero-based level index from BattleMgr. Values up to 100 are shown as a level number, and
		/// higher values get the fixed contest text instead.
		/// </summary>
		private int iCurLevel;
		private bool bShowNow = false;
		/// <summary>
		/// Seconds since the count-up began, also used directly as the Lerp factor, so the count-up
		/// lasts one second. With a normal score of 1000 and a total of 1500, at 0.4 s the label
		/// shows 1200.
		/// </summary>
		private float fTimelose = 0.0f;
		public float fDelayToShowScore = 1.5f;
		void Start ()
		{
			SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect (MelsaNo.ESoundType.ESound_battle_succeed);
			// This must run before RefreshInfo, which reads iCurLevel.
			InitLevelInfo ();
			RefreshInfo ();
			RefreshStars ();
			// Invoked by method name as a string, so renaming ShowScoreEx stops the count-up
			// without a compile error.
			Invoke ("ShowScoreEx", fDelayToShowScore);
		}
		void Update ()
		{
			if (bShowNow) {
				if (fTimelose < 1.0f) {
					fTimelose += Time.deltaTime;
					if (lable_score != null) {
						// Lerp clamps its factor to 0..1, and "F0" writes the value with no
						// decimals.
						lable_score.text = Mathf.Lerp (CxSingleton<BattleMgr>.Instance.iNormalScore, CxSingleton<BattleMgr>.Instance.iTotalScore, fTimelose).ToString ("F0");
					}
				} else {
					if (lable_score != null) {
						// Once a second has passed, the exact total replaces the interpolated text
						// and the count-up stops.
						lable_score.text = CxSingleton<BattleMgr>.Instance.iTotalScore.ToString ();
						bShowNow = false;
					}
				} 
			
			}
		}

		private void ShowScoreEx ()
		{
			bShowNow = true;
		}
		private void InitLevelInfo ()
		{
			iCurLevel = CxSingleton<BattleMgr>.Instance.iCurChaLevel;
		}
		private void RefreshInfo ()
		{
			if (iCurLevel <= 100) {
				if (lable_levle != null) {
					// Shown one-based: index 4 displays as 5.
					lable_levle.text = "关卡 " + (iCurLevel + 1).ToString ();
				}
			} else {
				lable_levle.text = "周竞赛";
			}
			

			if (lable_maxlianji != null) {
				lable_maxlianji.text = CxSingleton<BattleMgr>.Instance.iMaxLianji.ToString ();
			}
			
			if (lable_score != null) {
				lable_score.text = CxSingleton<BattleMgr>.Instance.iNormalScore.ToString ();
			}
			
			if (lable_playtime != null) {
				lable_playtime.text = CxSingleton<BattleMgr>.Instance.iPlayTotalTime.ToString ();
			}
			if (lable_scoreaddition != null) {
				lable_scoreaddition.text = CxSingleton<BattleMgr>.Instance.iScoreAddition.ToString ();
			}
			
			if (lable_peiduidefen != null) {
				// Pairing score is the normal score minus the combo extra. For example, 1200 - 200
				// shows 1000.
				lable_peiduidefen.text = (CxSingleton<BattleMgr>.Instance.iNormalScore - CxSingleton<BattleMgr>.Instance.iComboScoreEx).ToString ();
			}
			if (lable_comboscoreex != null) {
				lable_comboscoreex.text = CxSingleton<BattleMgr>.Instance.iComboScoreEx.ToString ();
			}

            if (lable_scoreAddition_science != null)
            {
                // The fraction becomes a truncated whole percent: 0.157 gives 15, shown as "+15%".
                int sciencePer = (int)(CxSingleton<BattleMgr>.Instance.fSciencePer * 100.0f);
                lable_scoreAddition_science.text = "+" + sciencePer.ToString() + "%";
            }

			if (lable_maxscore != null && CxSingleton<BattleMgr>.Instance.infocell != null) {
				lable_maxscore.text = string.Format ("最高分: {0}", CxSingleton<BattleMgr>.Instance.infocell.iMaxScore.ToString ());
			}
			if (sprite_maxscore_new != null) {
				if (CxSingleton<BattleMgr>.Instance.bBrokenRecord) {
					NGUITools.SetActive (sprite_maxscore_new.gameObject, true);
				} else {

					NGUITools.SetActive (sprite_maxscore_new.gameObject, false);
				}
			}
		}
		
		private void RefreshStars ()
		{
			// Stars are only touched when infocell exists. An unlisted rating leaves the sprites
			// as they are.
			if (CxSingleton<BattleMgr>.Instance.infocell != null) {
				switch (CxSingleton<BattleMgr>.Instance.levelstar) {
				case MelsaNo.ELevelEvaluate.EEvaluate_star_0:
						NGUITools.SetActive (spriteStar1.gameObject, false);
						NGUITools.SetActive (spriteStar2.gameObject, false);
						NGUITools.SetActive (spriteStar3.gameObject, false);
						break;
				case MelsaNo.ELevelEvaluate.EEvaluate_star_1:

						NGUITools.SetActive (spriteStar1.gameObject, true);
						NGUITools.SetActive (spriteStar2.gameObject, false);
						NGUITools.SetActive (spriteStar3.gameObject, false);
						break;
				case MelsaNo.ELevelEvaluate.EEvaluate_star_2:

						NGUITools.SetActive (spriteStar1.gameObject, true);
						NGUITools.SetActive (spriteStar2.gameObject, true);
						NGUITools.SetActive (spriteStar3.gameObject, false);
						break;
				case MelsaNo.ELevelEvaluate.EEvaluate_star_3:
						NGUITools.SetActive (spriteStar1.gameObject, true);
						NGUITools.SetActive (spriteStar2.gameObject, true);
						NGUITools.SetActive (spriteStar3.gameObject, true);
						break;
				default:
						break;
				}
			} else {
				Debug.LogError ("!!!");
			}
		}
		void OnDestroy ()
		{
			// This drops the result that Start and the count-up read, so it runs only when the
			// screen goes away.
			CxSingleton<BattleMgr>.Instance.ClearBattleResult ();
		}
		public void GotoLevelScene ()
		{
			// After a rank battle, the flag is reset and the level scene is asked to reopen the
			// rank view. Any other battle explicitly asks for no reopen.
			if (CxSingleton<BattleMgr>.Instance.bRankBattle) {
				CxSingleton<BattleMgr>.Instance.bRankBattle = false;
				CxSingleton<BattleMgr>.Instance.bReOpenRankView = true;
			} else {
				CxSingleton<BattleMgr>.Instance.bReOpenRankView = false;
			}
			CxSingleton<GameSceneMgr>.Instance.LoadScreen (MelsaNo.ESceneType.ESceneType_Level);
		}
	}
}
