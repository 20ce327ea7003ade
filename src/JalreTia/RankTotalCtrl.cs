/*
 * Drives the ranking window, which has a local group tab and a global tab, each drawn from one of
 * the public lists of RankViewCellInfo entries. Switching tabs toggles the widgets. On the first
 * visit a tab sends a server request instead of drawing, and later visits show the group again and
 * redraw the player's own row from data already held. A countdown to the reward refresh starts
 * once RefreshAwardTime(int,int) supplies the seconds, and Update then steps it. The battle count,
 * mirrored in PlayerInfo, decides whether the start button opens battle setup or the purchase
 * window, and a successful purchase sets it back to five.
 */
using System.Collections.Generic;
using EvvaRo;
using UnityEngine;

namespace JalreTia
{
	public class RankTotalCtrl : MonoBehaviour
	{
		[HideInInspector]
		public List<RankViewCellInfo> listInfosLocal = new List<RankViewCellInfo>();

		[HideInInspector]
		public List<RankViewCellInfo> listInfosGloble = new List<RankViewCellInfo>();

		/// <summary>
		/// Only element 0 is read, as the player's own global entry for the bottom panel.
		/// </summary>
		[HideInInspector]
		public List<RankViewCellInfo> listInfosGlobleEx = new List<RankViewCellInfo>();

		/// <summary>
		/// Searched by id with GetPlayerInfoById to fill the player detail window without a server
		/// round trip.
		/// </summary>
		[HideInInspector]
		public List<RankViewCellInfo> listInfoPlayerInfo = new List<RankViewCellInfo>();

		public GameObject objGlobleAwardTime;

		public GameObject objBtnBaoxiang;

		public UILabel lableLeftTime;

		public UILabel lableDayAward;

		public UILabel lableDayAwardLeftTime;

		public UISprite spriteDailyAwardWarm;

		public TweenRotation tweenRotation;

		public GameObject objLocalGroup;

		public GameObject objGlobleGroup;

		public GameObject objCoinItem;

		public GameObject objWrapContent_local;

		public GameObject objWrapContent_globle;

		public UIWrapContent wrapcontent_local;

		[HideInInspector]
		public bool bDoneReqLocal;

		[HideInInspector]
		public bool bDoneReqGloble;

		[HideInInspector]
		public bool bCurLocalShow = true;

		/// <summary>
		/// False until the server's reward times arrive; until then Update leaves the countdown
		/// labels untouched.
		/// </summary>
		private bool bReceiveAwardTime;

		/// <summary>
		/// Seconds left until the reward refresh; decreases by elapsed real time and may go below
		/// zero, which is shown as the refresh text.
		/// </summary>
		private float fLeftTime;

		/// <summary>
		/// Seconds left for the daily reward, stepped in the same way as fLeftTime.
		/// </summary>
		private float fLeftTime_day;

		public UIButton buttonLocal;

		public UIButton buttonGloble;

		public UILabel lable_lefttimes;

		public UISprite spriteHeadPic;

		public UILabel lableMyRank;

		public UILabel lableMyRankTap;

		public UILabel lableMyName;

		public UILabel lableAwardLocal;

		public UISprite spriteAwardLocal;

		public UISprite spriteAwardGloble;

		public UILabel lableAwardGloble;

		/// <summary>
		/// Set when the server's reward times arrive and on each countdown step; it matters only
		/// relative to Time.time once bReceiveAwardTime is set.
		/// </summary>
		public float timeStart;

		/// <summary>
		/// Frames remaining before the next countdown redraw; reset to 20 after each redraw.
		/// </summary>
		public int iPerRrefresh = 20;

		/// <summary>
		/// Copy of the remaining battle count. It is only written when lable_lefttimes is assigned,
		/// and BtnClickStartBattle reads it.
		/// </summary>
		private int iBattleLeftTime;

		public GameObject objButtonPlay;

		private void Awake()
		{
			// Clears the head picture so nothing shows until the player's own entry is drawn.
			if (spriteHeadPic != null)
			{
				spriteHeadPic.spriteName = string.Empty;
			}
		}

		private void Start()
		{
			// Opens on the local tab, which sends the group request the first time.
			BtnClickLocalGroup();
			SingletonMono<BCNet.BCGameHttp>.Instance.RequestRankawardlefttime();
			SingletonMono<BCNet.BCGameHttp>.Instance.RequestWeekawards();
			RefreshBattleLeftTime(CxSingleton<PlayerInfo>.Instance.iBattleLeftTime);
			// Delayed half a second so the window has finished loading before the guide checks it.
			Invoke("CheckIfNeedGuide", 0.5f);
		}

		private void Update()
		{
			RefreshAwardTime();
		}

		private void CheckIfNeedGuide()
		{
			SingletonMono<PlayerGuide>.Instance.OnUIViewLoadEnd(WindowType.Ranklist);
		}

		// 更新时间
		private void RefreshAwardTime()
		{
			// Redraws only every 20 frames. Each redraw subtracts the real time elapsed since
			// timeStart, so the count stays right whatever the frame rate. For example, 20 frames
			// taking 0.4 s lower both counters by 0.4.
			if (this.bReceiveAwardTime)
			{
				this.iPerRrefresh--;
				if (this.iPerRrefresh <= 0)
				{
					this.fLeftTime -= Time.time - this.timeStart;
					this.fLeftTime_day -= Time.time - this.timeStart;
					// Moves the reference point forward so the next step subtracts only the newly
					// elapsed time.
					this.timeStart = Time.time;
					// Once the count reaches zero or below, a fixed text replaces the time.
					if (this.fLeftTime <= 0f)
					{
						if (this.lableLeftTime != null)
						{
							this.lableLeftTime.text = "刷新领奖";
						}
					}
					else
					{
						if (this.lableLeftTime != null)
						{
							this.lableLeftTime.text = this.TransSecondsToStr(this.fLeftTime);
						}
					}
					if (this.fLeftTime_day <= 0f)
					{
						if (this.lableDayAwardLeftTime != null)
						{
							this.lableDayAwardLeftTime.text = "刷新领奖";
						}
					}
					else
					{
						if (this.lableDayAwardLeftTime != null)
						{
							this.lableDayAwardLeftTime.text = this.TransSecondsToStr2(this.fLeftTime_day);
						}
					}
					this.iPerRrefresh = 20;
				}
			}
		}

		public void RefreshBattleLeftTime(int iLeftTime)
		{
			if (this.lable_lefttimes != null)
			{
				// Updating the count inside this check means it stays unchanged when the label is
				// missing.
				this.iBattleLeftTime = iLeftTime;
				// Zero or fewer battles shows the purchase prompt instead of the play count; both
				// read as a fraction of 5.
				if (iLeftTime <= 0)
				{
					this.lable_lefttimes.text = string.Format("购买 {0}/5", iLeftTime);
				}
				else
				{
					this.lable_lefttimes.text = string.Format("演出 {0}/5", iLeftTime);
				}
			}
		}

		private string TransSecondsToStr(float fTime)
		{
			// The cast applies to fTime before the divisions. For example, 90061 s gives 1 day,
			// then a remainder of 3661 s gives 01:01:01, so the result is "1天 - 01:01:01".
			int iDay = (int)fTime / 3600 / 24;
			int iRestSeconds = (int)fTime % 86400;
			int iHour = iRestSeconds / 3600;
			iRestSeconds %= 3600;
			int iMinute = iRestSeconds / 60;
			int iSecond = iRestSeconds % 60;
			string strHour = this.ToolFun1(iHour);
			string strMinute = this.ToolFun1(iMinute);
			string strSecond = this.ToolFun1(iSecond);
			return string.Format("{0}天 - {1}:{2}:{3}", iDay, strHour, strMinute, strSecond);
		}

		private string TransSecondsToStr2(float fTime)
		{
			// Same split as TransSecondsToStr but the whole days are dropped, so 90061 s shows as
			// 01:01:01.
			int iRestSeconds = (int)fTime % 86400;
			int iHour = iRestSeconds / 3600;
			iRestSeconds %= 3600;
			int iMinute = iRestSeconds / 60;
			int iSecond = iRestSeconds % 60;
			string strHour = this.ToolFun1(iHour);
			string strMinute = this.ToolFun1(iMinute);
			string strSecond = this.ToolFun1(iSecond);
			return string.Format("{0}:{1}:{2}", strHour, strMinute, strSecond);
		}

		private string ToolFun1(int iSernder)
		{
			// Pads single digits to two characters, so 7 becomes "07".
			if (iSernder <= 9)
			{
				return "0" + iSernder.ToString();
			}
			return iSernder.ToString();
		}

		private void TestFunc()
		{
			this.listInfosLocal.Clear();
			this.listInfosGloble.Clear();
			// Fills both lists with fixed sample entries: 15 local and 100 global, all with the
			// same score.
			for (int i = 0; i < 15; i++)
			{
				RankViewCellInfo rankViewCellInfo = new RankViewCellInfo();
				rankViewCellInfo.iRanking = i + 1;
				rankViewCellInfo.strScore = "99998";
				rankViewCellInfo.strName = "测试玩家";
				rankViewCellInfo.headType = MelsaNo.EHeadType.EHeadType_lu;
				this.listInfosLocal.Add(rankViewCellInfo);
			}
			for (int j = 0; j < 100; j++)
			{
				RankViewCellInfo rankViewCellInfo = new RankViewCellInfo();
				rankViewCellInfo.iRanking = j + 1;
				rankViewCellInfo.strScore = "99998";
				rankViewCellInfo.strName = "测试玩家二号";
				rankViewCellInfo.headType = MelsaNo.EHeadType.EHeadType_lu;
				this.listInfosGloble.Add(rankViewCellInfo);
			}
		}

		public void RefreshLocalRedLittle()
		{
			// Runs only while the local tab is shown. The warning sprite and its rotation tween
			// follow PlayerInfo.bDailyAward.
			if (this.bCurLocalShow)
			{
				if (this.spriteDailyAwardWarm != null)
				{
					NGUITools.SetActive(this.spriteDailyAwardWarm.gameObject, CxSingleton<PlayerInfo>.Instance.bDailyAward);
				}
				if (this.tweenRotation != null)
				{
					this.tweenRotation.enabled = CxSingleton<PlayerInfo>.Instance.bDailyAward;
				}
			}
		}

		public void RefreshLocalGroup()
		{
			NGUITools.SetActive(this.objLocalGroup, true);
			if (this.listInfosLocal != null)
			{
				// Sorting first also renumbers iRanking, so the cells and the player's row show
				// positions in score order.
				this.SortLocalGroup();
				if (this.wrapcontent_local != null)
				{
					// The wrap content indexes rows downward from 0. For example, 15 entries give
					// minIndex -14 and maxIndex 0.
					this.wrapcontent_local.minIndex = -1 * (this.listInfosLocal.Count - 1);
					this.wrapcontent_local.maxIndex = 0;
				}
				// A new cell is instantiated for each non-null entry, placed under the local wrap
				// content and offset down by its index.
				for (int i = 0; i < this.listInfosLocal.Count; i++)
				{
					if (this.listInfosLocal[i] != null)
					{
						GameObject objCell = UnityEngine.Object.Instantiate(this.objCoinItem, base.transform.position, base.transform.rotation) as GameObject;
						objCell.transform.parent = this.objWrapContent_local.transform;
						objCell.transform.localScale = new Vector3(1f, 1f, 1f);
						objCell.transform.localPosition = new Vector3(objCell.transform.localPosition.x, objCell.transform.localPosition.y - i, objCell.transform.localPosition.z);
						RankViewCell cell = objCell.GetComponent<RankViewCell>();
						if (cell != null)
						{
							// Marking the entry as local makes the cell show local award widgets.
							this.listInfosLocal[i].totaltype = MelsaNo.ERankTotalType.Rank_Local;
							cell.RefreshInfo(this.listInfosLocal[i]);
						}
					}
				}
			}
			this.RefreshMyInfo_Local();
		}

		private void RefreshMyInfo_Local()
		{
			this.RefreshMyinfo(this.GetLocalGroupMyRankInfo(), true);
		}

		private RankViewCellInfo GetLocalGroupMyRankInfo()
		{
			// Linear search for the entry whose id matches the player. As a side effect, the name
			// found is copied into PlayerInfo. Returns null if the player is absent.
			using (List<RankViewCellInfo>.Enumerator enumerator = this.listInfosLocal.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RankViewCellInfo current = enumerator.Current;
					if (current.strID == CxSingleton<PlayerInfo>.Instance.strPlayerID)
					{
						CxSingleton<PlayerInfo>.Instance.strPlayerName = current.strName;
						return current;
					}
				}
			}
			return null;
		}

		private void SortLocalGroup()
		{
			if (this.listInfosLocal != null)
			{
				// Highest iScore first. List.Sort is not stable, so entries with equal scores may
				// change order between calls.
				this.listInfosLocal.Sort(this.CompareByScore);
				for (int i = 0; i < this.listInfosLocal.Count; i++)
				{
					this.listInfosLocal[i].iRanking = i + 1;
				}
			}
		}

		private int CompareByScore(RankViewCellInfo a, RankViewCellInfo b)
		{
			// A pair with a null entry compares as equal instead of throwing.
			if (a != null && b != null)
			{
				return b.iScore.CompareTo(a.iScore);
			}
			return 0;
		}

		public void RefreshGlobleGroup()
		{
			NGUITools.SetActive(this.objGlobleGroup, true);
			if (this.listInfosGloble != null)
			{
				// Unlike the local list, entries are drawn in their received order, without
				// sorting or renumbering.
				for (int i = 0; i < this.listInfosGloble.Count; i++)
				{
					if (this.listInfosGloble[i] != null)
					{
						GameObject objCell = UnityEngine.Object.Instantiate(this.objCoinItem, base.transform.position, base.transform.rotation) as GameObject;
						objCell.transform.parent = this.objWrapContent_globle.transform;
						objCell.transform.localScale = new Vector3(1f, 1f, 1f);
						objCell.transform.localPosition = new Vector3(objCell.transform.localPosition.x, objCell.transform.localPosition.y - i, objCell.transform.localPosition.z);
						RankViewCell cell = objCell.GetComponent<RankViewCell>();
						if (cell != null)
						{
							this.listInfosGloble[i].totaltype = MelsaNo.ERankTotalType.Rank_Globle;
							cell.RefreshInfo(this.listInfosGloble[i]);
						}
					}
				}
			}
			this.RefreshMyInfo_Globle();
		}

		private void RefreshMyInfo_Globle()
		{
			// Does nothing when there is no first extra entry, so the panel keeps whatever it last
			// showed.
			if (this.listInfosGlobleEx != null && this.listInfosGlobleEx.Count > 0 && this.listInfosGlobleEx[0] != null)
			{
				this.RefreshMyinfo(this.listInfosGlobleEx[0], false);
			}
		}

		private void RefreshMyinfo(RankViewCellInfo cellinfo, bool bLocal)
		{
			// A null entry leaves every widget as it was.
			if (this.spriteHeadPic != null && cellinfo != null)
			{
				switch (cellinfo.headType)
				{
				case MelsaNo.EHeadType.EHeadType_ciwei:
					this.spriteHeadPic.spriteName = "UI_Hedgehog";
					break;
				case MelsaNo.EHeadType.EHeadType_lu:
					this.spriteHeadPic.spriteName = "UI_Deer";
					break;
				case MelsaNo.EHeadType.EHeadType_tuzi:
					this.spriteHeadPic.spriteName = "UI_Rabbit";
					break;
				default:
					this.spriteHeadPic.spriteName = string.Empty;
					break;
				}
				if (this.lableMyRank != null)
				{
					this.lableMyRank.text = cellinfo.iRanking.ToString();
				}
				if (this.lableMyName != null)
				{
					this.lableMyName.text = cellinfo.strName;
				}
				if (this.lableMyRankTap != null)
				{
					if (bLocal)
					{
						this.lableMyRankTap.text = "小组排名:";
					}
					else
					{
						this.lableMyRankTap.text = "全球排名:";
					}
				}
				// bLocal decides which award sprite and label pair is visible and which
				// PublicFunction call fills it from the rank.
				if (bLocal)
				{
					NGUITools.SetActive(this.spriteAwardLocal.gameObject, true);
					NGUITools.SetActive(this.lableAwardLocal.gameObject, true);
					NGUITools.SetActive(this.spriteAwardGloble.gameObject, false);
					NGUITools.SetActive(this.lableAwardGloble.gameObject, false);
					PublicFunction.SetLocalAward(this.spriteAwardLocal, this.lableAwardLocal, cellinfo.iRanking);
				}
				else
				{
					NGUITools.SetActive(this.spriteAwardLocal.gameObject, false);
					NGUITools.SetActive(this.lableAwardLocal.gameObject, false);
					NGUITools.SetActive(this.spriteAwardGloble.gameObject, true);
					NGUITools.SetActive(this.lableAwardGloble.gameObject, true);
					PublicFunction.SetGlobleAward(this.spriteAwardGloble, this.lableAwardGloble, cellinfo.iRanking);
				}
			}
		}

		public void BtnClickLocalGroup()
		{
			// Flag read by RefreshLocalRedLittle and BtnClickAwardOpen to choose local behaviour.
			this.bCurLocalShow = true;
			NGUITools.SetActive(this.objGlobleGroup, false);
			NGUITools.SetActive(this.lableDayAward.gameObject, true);
			NGUITools.SetActive(this.lableDayAwardLeftTime.gameObject, true);
			NGUITools.SetActive(this.objGlobleAwardTime, false);
			NGUITools.SetActive(this.objBtnBaoxiang, true);
			if (this.buttonGloble != null && this.buttonLocal != null)
			{
				this.buttonGloble.normalSprite = "UI_Button_TvOff";
				this.buttonLocal.normalSprite = "UI_Button_TvOn";
			}
			// The flag is set as soon as the request is sent, so a second click before the reply
			// does not send it again.
			if (!this.bDoneReqLocal)
			{
				SingletonMono<BCNet.BCGameHttp>.Instance.RequestSetGroupService();
				this.bDoneReqLocal = true;
			}
			else
			{
				// Later visits reuse the cells already built and redraw only the player's row.
				NGUITools.SetActive(this.objLocalGroup, true);
				this.RefreshMyInfo_Local();
			}
			if (this.objButtonPlay != null)
			{
				NGUITools.SetActive(this.objButtonPlay, true);
			}
			// Refreshes the daily reward indicator each time the local tab is selected.
			this.RefreshLocalRedLittle();
		}

		public void BtnClickGlobleGroup()
		{
			this.bCurLocalShow = false;
			NGUITools.SetActive(this.objLocalGroup, false);
			NGUITools.SetActive(this.lableDayAward.gameObject, false);
			NGUITools.SetActive(this.lableDayAwardLeftTime.gameObject, false);
			NGUITools.SetActive(this.objGlobleAwardTime, true);
			NGUITools.SetActive(this.objBtnBaoxiang, false);
			if (this.buttonGloble != null && this.buttonLocal != null)
			{
				this.buttonLocal.normalSprite = "UI_Button_TvOff";
				this.buttonGloble.normalSprite = "UI_Button_TvOn";
			}
			// The list reply sets bDoneReqGloble, so only visits before it has come ask again.
			if (!this.bDoneReqGloble)
			{
				SingletonMono<BCNet.BCGameHttp>.Instance.RequestRankList();
			}
			else
			{
				NGUITools.SetActive(this.objGlobleGroup, true);
				this.RefreshMyInfo_Globle();
			}
			if (this.objButtonPlay != null)
			{
				NGUITools.SetActive(this.objButtonPlay, false);
			}
		}

		public void BtnClickCloseMySelf()
		{
			CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.Ranklist);
		}

		/// <summary>
		/// First entry in listInfoPlayerInfo whose id matches, or null when none does.
		/// </summary>
		public RankViewCellInfo GetPlayerInfoById(string strId)
		{
			using (List<RankViewCellInfo>.Enumerator enumerator = this.listInfoPlayerInfo.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					RankViewCellInfo current = enumerator.Current;
					if (current.strID == strId)
					{
						return current;
					}
				}
			}
			return null;
		}

		public void BtnClickAwardOpen()
		{
			// The local award window also notifies the player guide; the global one does not.
			if (this.bCurLocalShow)
			{
				SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(MelsaNo.GuidBtnType.BtnRankLocalAward);
				Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.RankAwardLocalGroup, Window.Modal);
				window.style = WindowActionStyle.None;
				window.Open();
			}
			else
			{
				Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.RankAwardGlobleGroup, Window.Modal);
				window.style = WindowActionStyle.None;
				window.Open();
			}
		}

		public void BtnClkBuyProp()
		{
			// The battle refill item is looked up before the window opens, and passed to UIBuyProp
			// when that component is found.
			GoodBaseInfo battleFullProp = SingletonMono<StaticMallMgr>.Instance.GetBattleFullProp();
			Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.BuyProp, Window.Modal);
			window.style = WindowActionStyle.None;
			UIBuyProp buyProp = window.gameObject.GetComponent<UIBuyProp>();
			if (buyProp != null)
			{
				buyProp.RefreshInfo(battleFullProp);
			}
			window.Open();
		}

		public void BtnClickStartBattle()
		{
			SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(MelsaNo.GuidBtnType.BtnRankOpenPrepare);
			// With no battles left the purchase window opens instead.
			if (this.iBattleLeftTime <= 0)
			{
				this.BtnClkBuyProp();
			}
			else
			{
				CxSingleton<BattleMgr>.Instance.bRankBattle = true;
				// Marks the next battle as a ranking battle and sets the level number to 9999
				// before the setup window opens.
				CxSingleton<BattleMgr>.Instance.iCurChaLevel = 9999;
				Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelPrepare, Window.Modal);
				window.style = WindowActionStyle.None;
				window.Open();
			}
		}

		public void ReceiveServerMsg(bool bSuccess)
		{
			if (bSuccess)
			{
				// A successful purchase sets the count to 5 here and in PlayerInfo, so the label
				// and the start button agree.
				this.iBattleLeftTime = 5;
				CxSingleton<PlayerInfo>.Instance.iBattleLeftTime = this.iBattleLeftTime;
				this.RefreshBattleLeftTime(this.iBattleLeftTime);
				if (bSuccess)
				{
					// Reports one refill item bought at 50 and immediately used, then passes the
					// same purchase to the SDK bridge.
					TDGAItem.OnPurchase(PublicFunction.GameTypeToGameName(MelsaNo.EGamePropType.Prop_battle_full), 1, 50.0);
					TDGAItem.OnUse(PublicFunction.GameTypeToGameName(MelsaNo.EGamePropType.Prop_battle_full), 1);
					Jaltalia.SDK.BridavexAndroidUtils.getInstance().buy(PublicFunction.GameTypeToGameName(MelsaNo.EGamePropType.Prop_battle_full), 1, 50);
				}
			}
		}

		public void RefreshAwardTime(int iLeftTime, int iLeftTimeDay)
		{
			this.bReceiveAwardTime = true;
			// Starting from the current time makes the first countdown step subtract only the time
			// since these values arrived.
			this.timeStart = Time.time;
			this.fLeftTime = iLeftTime;
			this.fLeftTime_day = iLeftTimeDay;
		}

		public void BtnClickQueryDetailInfo()
		{
			RankTotalCtrl rankTotalCtrl = null;
			// Works through whichever RankTotalCtrl sits on the open ranking window; if that
			// window is not open, nothing happens.
			Window window = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.Ranklist);
			if (window != null)
			{
				rankTotalCtrl = window.gameObject.GetComponent<RankTotalCtrl>();
				if (rankTotalCtrl == null)
				{
					Debug.LogWarning("排行榜为空!");
					return;
				}
				// Looks up the player's own id. With a cached entry the detail window opens
				// directly, otherwise a server query is sent.
				RankViewCellInfo playerInfoById = rankTotalCtrl.GetPlayerInfoById(CxSingleton<PlayerInfo>.Instance.strPlayerID);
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
					SingletonMono<BCNet.BCGameHttp>.Instance.RequestQueryuserinfo(CxSingleton<PlayerInfo>.Instance.strPlayerID);
				}
			}
		}

		public void BtnClickDayAward()
		{
			// Without a pending daily reward only a toast appears and no request is sent.
			if (!CxSingleton<PlayerInfo>.Instance.bDailyAward)
			{
				CxSingleton<WindowManager>.Instance.ShowToast("没有可领取的奖励");
			}
			else
			{
				SingletonMono<BCNet.BCGameHttp>.Instance.RequestDailyawards_new();
			}
		}

		public void BtnClickGameRule()
		{
			Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.UIRankRule, Window.Modal);
			window.style = WindowActionStyle.None;
			window.Open();
		}
	}
}
