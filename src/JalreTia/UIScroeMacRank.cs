using UnityEngine;
using EvvaRo;

namespace JalreTia
{
	/// <summary>
	/// Rank mode shows the stored best score as the target to beat.
	/// </summary>
	public class UIScroeMacRank : MonoBehaviour
	{
		public UILabel lableNeedScore;
		private LevelInfocell infocell;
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
			infocell = CxSingleton<BattleMgr>.Instance.infocell;
			if (lableNeedScore != null && infocell != null) {
				lableNeedScore.text = infocell.iMaxScore.ToString ();
			}
		}

	}
}
