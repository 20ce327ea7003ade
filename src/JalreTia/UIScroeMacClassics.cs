using UnityEngine;
using EvvaRo;

namespace JalreTia
{
	/// <summary>
	/// Shows the pass score on Classics levels and turns on objPerfect once it is reached.
	/// </summary>
	public class UIScroeMacClassics : MonoBehaviour
	{
		public UILabel lableNeedScore;
		public GameObject objPerfect;
		private int iNeedScore;
		private bool bPassLevle = false;
		// Use this for initialization
		void Start ()
		{
			InitLevelBaseInfo ();
		}
		
		// Update is called once per frame
		void Update ()
		{

		}
		/// <summary>
		/// bPassLevle is never set, so the check runs on every call; turning on an active object
		/// again does nothing.
		/// </summary>
		public void CurScore (int iCurScore)
		{
			if (!bPassLevle) {
				if (iCurScore >= iNeedScore) {
					NGUITools.SetActive (objPerfect, true);
				}		
			}
		}
		private void InitLevelBaseInfo ()
		{
			int iCurlevel = CxSingleton<BattleMgr>.Instance.iCurChaLevel;
			BCConfig.LevelBaseConfig config = CxSingleton<LevelConfigMgr>.Instance.GetLevelConfigByLevelIndex (iCurlevel);
			// On other level types iNeedScore stays 0, so any CurScore call turns on objPerfect.
			if (config != null && config.levletype == MelsaNo.EBattleScenePassType.BSPT_Classics) {
				iNeedScore = config.iClassics_passscore;

				if (lableNeedScore != null) {
					lableNeedScore.text = iNeedScore.ToString ();
				}
			}
		}
	}
}
