/*
 * Plain data for one ranking entry. iScore drives sorting and strScore is what rows display.
 * iRanking is rewritten after the local list is sorted, and totaltype, which defaults to local,
 * chooses the award widgets a row shows.
 */
using UnityEngine;

namespace JalreTia
{
	public class RankViewCellInfo
	{
		public int iRanking;

		public string strID = string.Empty;

		public string strName = string.Empty;

		public string strScore = string.Empty;

		public MelsaNo.EHeadType headType;

		public int iScore;

		public MelsaNo.ERankTotalType totaltype = MelsaNo.ERankTotalType.Rank_Local;

		public string strMaxScoreWeek = string.Empty;

		public string strMaxScoreAll = string.Empty;

		public string strdiamond_cup = string.Empty;

		public string strplatina_cup = string.Empty;

		public string strgold_cup = string.Empty;

		public string strsilver_cup = string.Empty;

		public string strcopper_cup = string.Empty;

		public string strwood_cup = string.Empty;
	}
}
