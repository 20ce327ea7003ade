/*
 * Holds per-level arrays of cells, each cell a color, number and attribute, tagged with a level
 * number, and looks one up by that number. Every successful lookup also reopens the tutorial guide
 * steps tied to that level through PlayerGuide, so fetching a level's data has the side effect of
 * re-arming its guide.
 */
using UnityEngine;
using MelsaNo;
using JalreTia;

namespace EvvaRo
{
	[PrefabAttribute("Prefab/StaticLevelBirthInfo")]
	public class StaticLevelBirthInfo : SingletonMono<StaticLevelBirthInfo>, IUnDestroyable {

		public LevelBirthInfo[] items;
		public LevelBirthInfo GetLevelBirthInfoByIndex(int iLevel)
		{
			// Matches on the iLevel field, not the array position; the first item with that value
			// wins, and null comes back when none matches, without touching the guide.
			for (int i = 0; i < items.Length; i ++ )
			{
				if (items[i].iLevel == iLevel) {
					ReOpenGuide(iLevel);
					return items[i];
				}
			}
			return null;
		}

        public void ReOpenGuide(int iLevel)
        {
            // Only levels 0, 1, 12, 19 and 24 have guide steps; for example level 12 sets just
            // "targetbox" to GDTS_Open, and any other level changes nothing.
            switch(iLevel)
            {
                case 0:
                    {
                        SingletonMono<PlayerGuide>.Instance.SetStepState("1and1", GuideData_TriigerState.GDTS_Open);
                        SingletonMono<PlayerGuide>.Instance.SetStepState("2and2", GuideData_TriigerState.GDTS_Open);
                        SingletonMono<PlayerGuide>.Instance.SetStepState("3and3", GuideData_TriigerState.GDTS_Open);
                        SingletonMono<PlayerGuide>.Instance.SetStepState("targetscore", GuideData_TriigerState.GDTS_Open);
                    }
                    break;
                case 1:
                    {
                        SingletonMono<PlayerGuide>.Instance.SetStepState("stargreen", GuideData_TriigerState.GDTS_Open);
                        SingletonMono<PlayerGuide>.Instance.SetStepState("starred", GuideData_TriigerState.GDTS_Open);
                        SingletonMono<PlayerGuide>.Instance.SetStepState("starblue", GuideData_TriigerState.GDTS_Open);
                        SingletonMono<PlayerGuide>.Instance.SetStepState("starallopen", GuideData_TriigerState.GDTS_Open);
                    }
                    break;
                case 12:
                    {
                        SingletonMono<PlayerGuide>.Instance.SetStepState("targetbox", GuideData_TriigerState.GDTS_Open);
                    }
                    break;
                case 19:
                    {
                        SingletonMono<PlayerGuide>.Instance.SetStepState("rainbowand1", GuideData_TriigerState.GDTS_Open);
                        SingletonMono<PlayerGuide>.Instance.SetStepState("rainbowandrainbow", GuideData_TriigerState.GDTS_Open);
                    }
                    break;
                case 24:
                    {
                        SingletonMono<PlayerGuide>.Instance.SetStepState("targetcombo", GuideData_TriigerState.GDTS_Open);
                    }
                    break;
                default:
                    break;
            }
        }
	}

	[System.Serializable]
	public class LevelBirthInfo
	{
		public LevelBirthInfoCell[] arrayLevel;
		/// <summary>
		/// Defaults to -1, so an entry whose level was never set is not found by a lookup for level
		/// 0 or above.
		/// </summary>
		public int iLevel = -1;
	}

	[System.Serializable]
	public class LevelBirthInfoCell
	{
		public ECellColor color;
		public ECellNumber number;
		public ECellAttribute attr;
	}
}
