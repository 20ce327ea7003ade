/*
 * One row of a ranking list. RefreshInfo stores the entry, writes the rank, name, score and head
 * picture, and shows either the local award widgets or the global trophy widgets according to the
 * entry's totaltype. Clicking the row looks up the entry's id in the open ranking window's player
 * cache. It opens a detail window when an entry is cached and asks the server otherwise.
 */
using EvvaRo;
using UnityEngine;

namespace JalreTia
{
	public class RankViewCell : MonoBehaviour
	{
		private const string strSpriteName_Gold = "UI_Icon_Gold";

		private const string strSpriteName_Diamonld = "UI_Icon_Diamonds";

		public UILabel lableNO;

		public UISprite spriteHead;

		public UILabel lableName;

		public UILabel lableScore;

		public UISprite spriteBackground;

		public UISprite spriteAward;

		public UILabel lableAward;

		public UISprite spriteJiangbei;

		public UILabel lableJiangbeiming;

		private RankViewCellInfo cellinfo;

		private void Start()
		{
		}

		private void Update()
		{
		}

		/// <summary>
		/// NGUI sends OnClick to a widget's collider when it is clicked; this forwards it to the
		/// detail lookup.
		/// </summary>
		public void OnClick()
		{
			this.BtnClickQueryDetailInfo();
		}

		public void BtnClickQueryDetailInfo()
		{
			RankTotalCtrl rankTotalCtrl = null;
			Window window = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.Ranklist);
			if (window != null)
			{
				rankTotalCtrl = window.gameObject.GetComponent<RankTotalCtrl>();
				if (rankTotalCtrl == null)
				{
					Debug.LogWarning("排行榜为空!");
					return;
				}
				// Relies on RefreshInfo having stored cellinfo before the row can be clicked.
				RankViewCellInfo playerInfoById = rankTotalCtrl.GetPlayerInfoById(this.cellinfo.strID);
				if (playerInfoById != null)
				{
					Window infoWindow = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.RankPlayerInfo, Window.Modal);
					if (infoWindow != null)
					{
						infoWindow.style = WindowActionStyle.None;
						infoWindow.Open();
						RankPlayerInfo rankPlayerInfo = infoWindow.gameObject.GetComponent<RankPlayerInfo>();
						if (rankPlayerInfo != null)
						{
							rankPlayerInfo.RefreshInfo(playerInfoById);
						}
					}
				}
				else
				{
					SingletonMono<BCNet.BCGameHttp>.Instance.RequestQueryuserinfo(this.cellinfo.strID);
				}
			}
		}

		/// <summary>
		/// The trophy widgets are hidden and the award sprite and label are filled from the rank.
		/// </summary>
		private void RefreshAward_Local(int iValue)
		{
			NGUITools.SetActive(this.spriteJiangbei.gameObject, false);
			NGUITools.SetActive(this.lableJiangbeiming.gameObject, false);
			PublicFunction.SetLocalAward(this.spriteAward, this.lableAward, iValue);
		}

		/// <summary>
		/// The coin or diamond award widgets are hidden and the trophy widgets shown instead.
		/// </summary>
		private void RefreshAward_Globle(int iValue)
		{
			NGUITools.SetActive(this.spriteAward.gameObject, false);
			NGUITools.SetActive(this.lableAward.gameObject, false);
			NGUITools.SetActive(this.lableJiangbeiming.gameObject, true);
			NGUITools.SetActive(this.spriteJiangbei.gameObject, true);
			PublicFunction.SetGlobleAward(this.spriteJiangbei, this.lableJiangbeiming, iValue);
		}

		private void RefreshAward()
		{
			if (this.cellinfo != null)
			{
				// Any totaltype other than Rank_Local is treated as global.
				if (this.cellinfo.totaltype == MelsaNo.ERankTotalType.Rank_Local)
				{
					this.RefreshAward_Local(this.cellinfo.iRanking);
				}
				else
				{
					this.RefreshAward_Globle(this.cellinfo.iRanking);
				}
			}
		}

		public void RefreshInfo(RankViewCellInfo infoSender)
		{
			if (infoSender != null)
			{
				// The entry is kept so a later click can query by its id.
				this.cellinfo = infoSender;
				if (this.lableNO != null)
				{
					this.lableNO.text = infoSender.iRanking.ToString();
				}
				if (this.lableName != null)
				{
					this.lableName.text = infoSender.strName;
				}
				if (this.lableScore != null)
				{
					// The displayed score is the string form; sorting uses iScore instead.
					this.lableScore.text = infoSender.strScore.ToString();
				}
				if (this.spriteHead != null)
				{
					switch (infoSender.headType)
					{
					case MelsaNo.EHeadType.EHeadType_ciwei:
						this.spriteHead.spriteName = "UI_Hedgehog";
						break;
					case MelsaNo.EHeadType.EHeadType_lu:
						this.spriteHead.spriteName = "UI_Deer";
						break;
					case MelsaNo.EHeadType.EHeadType_tuzi:
						this.spriteHead.spriteName = "UI_Rabbit";
						break;
					default:
						this.spriteHead.spriteName = string.Empty;
						break;
					}
				}
				this.RefreshAward();
			}
		}
	}
}
