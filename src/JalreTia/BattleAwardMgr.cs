/*
 * Builds the list of rewards shown after a level is passed. SetCurLevelAward stores the level,
 * gold and health values, clears the previous list and fills it again. GetPassLevelAwards returns
 * that same list instance, so a later SetCurLevelAward changes what earlier callers hold. Gold is
 * split into one to four items depending on whether this is the first pass, the level range,
 * multiples of five and whether health was gained. Health, prop and science items take the
 * remaining slots, so every path yields four items.
 */
using UnityEngine;
using EvvaRo;
using System.Collections.Generic;
using MelsaNo;

namespace  JalreTia
{
	public class BattleAwardMgr: EvvaRo.CxSingleton<BattleAwardMgr>
	{
		int iTotalGold = 0;
		int iAddHealth = 0;
		int iCurLevel = 0;
		bool bFirstPass = false;
		public bool bShowAfterBattle = false;
		List<PassLevelRewardItemInfo> listawards = new List<PassLevelRewardItemInfo>();

		public BattleAwardMgr()
		{
		}

		public void SetCurLevelAward(int iLevel,int iGold,int iHealth,bool bFirst)
		{//因为策划这边是从0开始记录的
			iCurLevel = iLevel+1;
			iTotalGold = iGold;
			iAddHealth = iHealth;

			bFirstPass = bFirst;

			// Clearing first keeps awards from a previous level out of the new list.
			listawards.Clear();
		
			CalulateOtherAwards();
		}

		public List<PassLevelRewardItemInfo> GetPassLevelAwards()
		{
			return listawards;
		}

		void CalulateOtherAwards()
		{
			// A repeat pass always gets four gold items and nothing else.
			if(bFirstPass == false)
			{
				CalulateAwards_nofirst();
			}
			else
			{
				CalulateAwards_firstpass();
			}
		}
		//1-7级和71级以后
		void CalulateAwards_firstpass()
		{
			// iCurLevel is already one-based here, so a stored iLevel of 0 to 6 or above 69 lands
			// in this branch.
			if(iCurLevel<8 || iCurLevel>70)
			{
				if(iAddHealth>0)
				{
					AddGoldAward(3,iTotalGold);
					AddHealthAward();
				}
				else
				{
					AddGoldAward(4,iTotalGold);
				}
			}
			//8-70 
			else if(iCurLevel >=8 && iCurLevel<=70)
			{
				// Example: an iLevel of 9 gives an iCurLevel of 10, and 10 % 5 == 0, so the list
				// holds gold and one prop, plus health if any, for four items in total.
				int iSpecial = iCurLevel%5;

				if(iSpecial == 0)
				{//5一倍数  2 3
					if(iAddHealth>0)
					{
						AddGoldAward(2,iTotalGold);
						AddHealthAward();
						AddPropAward();
					}
					else
					{
						AddGoldAward(3,iTotalGold);
						AddPropAward();
					}
				}
				else //非5一倍数  1 2
				{
					// Non-multiples of five get two science items, so one or two gold items fill
					// the rest of the four.
					if(iAddHealth>0)
					{
						AddGoldAward(1,iTotalGold);
						AddHealthAward();
						AddScienceAward();
					}
					else
					{
						AddGoldAward(2,iTotalGold);
						AddScienceAward();
					}
				}
			}
		}
				
		void AddScienceAward()
		{
			if(listawards != null)
			{
				PassLevelRewardItemInfo awarditem = new PassLevelRewardItemInfo ();
				awarditem.awardType =PassLevelAwardType.PassLevelAward_science_FMYZ ;
				awarditem.sciencenumber = 1;
				listawards.Add(awarditem);

				awarditem = new PassLevelRewardItemInfo ();
				awarditem.awardType =PassLevelAwardType.PassLevelAward_science_YPJH ;
				awarditem.sciencenumber = 1;
				listawards.Add(awarditem);

			}
		}
		void AddPropAward()
		{
			if(listawards != null)
			{
				PassLevelRewardItemInfo awarditem = new PassLevelRewardItemInfo();
				
				// Range with int bounds excludes 1000, so each of the four props covers 250 of the
				// values 0 to 999, a 25% chance each.
				int iDivide = UnityEngine.Random.Range(0,1000);
				
				if(iDivide<250)
				{
					awarditem.awardType = PassLevelAwardType.PassLevelAward_addtime;
				}
				else if(iDivide>=250 && iDivide<500)
				{
					awarditem.awardType = PassLevelAwardType.PassLevelAward_badman;
				}
				else if(iDivide>=500 && iDivide<750)
				{
					awarditem.awardType = PassLevelAwardType.PassLevelAward_perfectend;
				}
				else if(iDivide>=750)
				{
					awarditem.awardType = PassLevelAwardType.PassLevelAward_warmplace;
				}
				
				awarditem.propnumber = 1;
				
				listawards.Add(awarditem);
			}
		}
		void AddHealthAward()
		{
			if(listawards != null)
			{
				PassLevelRewardItemInfo awarditem = new PassLevelRewardItemInfo ();
				awarditem.awardType =PassLevelAwardType.PassLevelAward_health;
				// Only reached when the health amount passed to SetCurLevelAward is positive.
				awarditem.healthnumber = iAddHealth;
				listawards.Add(awarditem);
			}
		}
		//注意金钱的分割，因为我们的金钱都是10的倍数，剩余的金钱放在级别最高的里面，如果1分数的话，就会是最大值，分成多份话，最大值是分到几份的金钱加上剩余的
		void AddGoldAward(int iFenshu,int iGoldValue)
		{
		
			int [] igolds = null;

			// Any other count leaves igolds null, and no gold items are added.
			switch(iFenshu)
			{
			case 1:
					igolds = GoldSplit1(iGoldValue);
				break;
			case 2:
					igolds = GoldSplit2(iGoldValue);
				break;
			case 3:
					igolds = GoldSplit3(iGoldValue);
				break;
			case 4:
					igolds = GoldSplit4(iGoldValue);
				break;
			default:
				break;
			}

			if(igolds != null && listawards != null)
			{
				for(int i=0;i<igolds.Length;i++)
				{
					PassLevelRewardItemInfo awarditem = new PassLevelRewardItemInfo ();
					awarditem.awardType =PassLevelAwardType.PassLevelAward_gold;
					awarditem.goldnumber = igolds[i];
					listawards.Add(awarditem);
				}
			}
		}

		void CalulateAwards_nofirst()
		{
			AddGoldAward(4,iTotalGold);
		}

		int [] GoldSplit1(int goldsender)
		{
			int[] goldrcv = { goldsender};
			return goldrcv;

		}
		int [] GoldSplit2(int goldsender)
		{
			// Only the multiple of ten below the total is split by percentage; the ones digit is
			// added whole to the last share.
			int iUnit = goldsender%10;
			int iRmodGold = goldsender - iUnit;
			int iPrice1 = (int)(iRmodGold * 0.7f);
			int iPrice2 = (int)(iRmodGold * 0.3f);
			int[] goldrcv = { iPrice1,iPrice2+iUnit};
			return goldrcv;
		}		
		int [] GoldSplit3(int goldsender)
		{
			int iUnit = goldsender%10;
			int iRmodGold = goldsender - iUnit;
			int iPrice1 = (int)(iRmodGold * 0.5f);
			int iPrice2 = (int)(iRmodGold * 0.3f);
			int iPrice3 = (int)(iRmodGold * 0.2f);
			int[] goldrcv = { iPrice1,iPrice2,iPrice3+iUnit};
			return goldrcv;
		}
		int [] GoldSplit4(int goldsender)
		{
			// Example: 1005 gives an iUnit of 5 and an iRmodGold of 1000, which splits into 400,
			// 300, 200 and 100 + 5 = 105.
			int iUnit = goldsender%10;
			int iRmodGold = goldsender - iUnit;
			int iPrice1 = (int)(iRmodGold * 0.4f);
			int iPrice2 = (int)(iRmodGold * 0.3f);
			int iPrice3 = (int)(iRmodGold * 0.2f);
			int iPrice4 = (int)(iRmodGold * 0.1f);
			int[] goldrcv = { iPrice1,iPrice2,iPrice3,iPrice4+iUnit};
			return goldrcv;
		}
	}
}
