/*
 * Tracks the combo-mode score during a battle. Start loads the combo thresholds, step increments
 * and target score from the level config, but only when the level's pass type is Combo; otherwise
 * the field defaults stay. Each AddScore call adds the increment for the band that the current
 * combo count falls in, then updates the slider and the label. GetComboScore returns the running
 * total.
 */
using UnityEngine;
using EvvaRo;

namespace JalreTia {
	public class UIScroeMacCombo : MonoBehaviour {
		public UISlider sliderPer;
		public UILabel lableScore;
		/// <summary>
		/// Combo-count band limits. Each band's increment is in the matching jieduan field below.
		/// </summary>
		private int	iCombo_guaidian_one=10;
		private int iCombo_guaidian_two=25;
		private int iCombo_guaidian_three=50;
		private int iCombo_score;
		/// <summary>
		/// With no Combo config, this stays 0, so combo counts up to the first threshold add
		/// nothing.
		/// </summary>
		private int iCombo_guaidian_jieduan_1;
		private int iCombo_guaidian_jieduan_2=10;
		private int iCombo_guaidian_jieduan_3=20;
		private int iCombo_guaidian_jieduan_4 =50;
		private int iComboCurScore;
		// Use this for initialization
		void Start ()
		{
			InitLevelBaseInfo ();
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
		private void InitLevelBaseInfo ()
		{
			int			iCurlevel = CxSingleton<BattleMgr>.Instance.iCurChaLevel;
			BCConfig.LevelBaseConfig config=CxSingleton<LevelConfigMgr>.Instance.GetLevelConfigByLevelIndex(iCurlevel);
			if(config!=null&&config.levletype==MelsaNo.EBattleScenePassType.BSPT_Combo)
			{
				iCombo_score=config.iCombo_score;
				iCombo_guaidian_one=config.iCombo_guaidian_one;
				iCombo_guaidian_two=config.iCombo_guaidian_two;
				iCombo_guaidian_three=config.iCombo_guaidian_three;
				iCombo_guaidian_jieduan_1=config.iCombo_guaidian_jieduan_1;
				iCombo_guaidian_jieduan_2=config.iCombo_guaidian_jieduan_2;
				iCombo_guaidian_jieduan_3=config.iCombo_guaidian_jieduan_3;
				iCombo_guaidian_jieduan_4=config.iCombo_guaidian_jieduan_4;
			}
		}

		public void AddScore(int iLianji)
		{
			// Bands are "up to one", "up to two", "up to three" and "above three". With the
			// defaults 10/25/50 and steps 0/10/20/50, a combo count of 30 falls in the third band
			// and adds 20.
			if (iLianji <= iCombo_guaidian_one) {
				iComboCurScore += iCombo_guaidian_jieduan_1;
			} else if (iLianji <= iCombo_guaidian_two && iLianji > iCombo_guaidian_one) {
				iComboCurScore += iCombo_guaidian_jieduan_2;
			} else if (iLianji <= iCombo_guaidian_three && iLianji > iCombo_guaidian_two) {
				iComboCurScore += iCombo_guaidian_jieduan_3;
			} else if (iLianji > iCombo_guaidian_three) {
				iComboCurScore += iCombo_guaidian_jieduan_4;
			}

			// Outside Combo levels iCombo_score stays 0, so the slider is skipped rather than
			// divided by zero.
			if (sliderPer != null && iCombo_score > 0) {
				sliderPer.value = (float)iComboCurScore / (float)iCombo_score;
			}
			if (lableScore != null) {
				lableScore.text = iComboCurScore.ToString ();
			}
		}
		public int GetComboScore()
		{
			return iComboCurScore;
		}
	}
}
