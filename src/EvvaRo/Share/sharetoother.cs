/*
 * Drives the rank-result share panel. Start opens ShareSDK, fills labels and the head sprite from
 * PlayerInfo, and decides from a stored timestamp whether today's first-share bonus is on offer.
 * Pressing share grants that bonus at once through ShareAward. It then builds a message from the
 * global rank change and opens the ShareSDK menu. A successful share adds 500 more gold and closes
 * the window. The close button shuts the window and opens the rank list one frame later.
 */
using UnityEngine;
using System.Collections;
using EvvaRo;
using MelsaNo;
using JalreTia;
using cn.sharesdk.unity3d;
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

namespace EvvaRo.Share
{
	public class sharetoother : MonoBehaviour 
	{
		private const string url_myserver_android = "http://203.0.113.10/";
		private const string url_myserver_ios = "http://203.0.113.10/";

		public UILabel labelname;
		public UISprite spriteHead;
		public UILabel labelGlobleOld;
		public UILabel labelGlobleNew;
		public GameObject objGlobleNewScore;
		public UILabel labelLocalOld;
		public UILabel labelLocalNew;
		public GameObject objLocalNewScore;
		public GameObject objTotalBroken;
		public UILabel labelScore;
		public UISprite spriteBroken;
		public UISprite spriteBackGround;
		public UILabel lableShareFirst;
		public UILabel lableShare;

		private int iLocalOld = 0;
		private int iLocalNew = 0;
		private int iGlobleOld = 0;
		private int iGlobleNew = 0;
		private int iTotalScore = 0;

		public bool bShareFist = false;

		void Awake() 
		{
		}
		// Use this for initialization
		void Start () 
		{
			// Share results come back as messages to the object named here.
			ShareSDK.setCallbackObjectName("Main Camera");
			ShareSDK.open("YOUR_SHARESDK_APP_KEY");
			RefreshInfo();
			// On the first run the current time is stored right away and the bonus is offered.
			// Because of that write, a later Start on the same day finds the same date and does
			// not offer it again.
			if (!ObscuredPrefs.HasKey("LastShareTime:"))
			{
				//share
				string strNowTime = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
				ObscuredPrefs.SetString("LastShareTime:", strNowTime);
				bShareFist = true;
			}
			else
			{

				string strOldTime = ObscuredPrefs.GetString("LastShareTime:", string.Empty);
				
				// The stored text has the fixed 14-digit layout yyyyMMddHHmmss. Year is read from
				// offsets 0 to 3, then month, day, hour, minute and second take two digits each.
				string strYear = strOldTime.Substring(0, 4);
				string strMonth = strOldTime.Substring(4, 2);
				string strDay = strOldTime.Substring(6, 2);
				string strHour = strOldTime.Substring(8, 2);
				string strMinuter = strOldTime.Substring(10, 2);
				string strSecond = strOldTime.Substring(12, 2);
				
				int iYear = int.Parse(strYear);
				int iMonth = int.Parse(strMonth);
				int iDay = int.Parse(strDay);
				int iHour = int.Parse(strHour);
				int iMinuter = int.Parse(strMinuter);
				int iSecond = int.Parse(strSecond);
				
				DateTime oldDT = new DateTime(iYear, iMonth, iDay, iHour, iMinuter, iSecond);
				int ret = DateTime.Compare(oldDT, DateTime.Now);
				
				// The bonus is offered only when the stored time is on an earlier calendar day. On
				// the same day the flag keeps its current value. A stored time that is not before
				// now clears the flag and returns, so RefreshBtnLable is skipped.
				if (ret < 0)
				{
					//share
					string strOldDay = string.Format("{0:yyyyMMdd}", oldDT);
					string strNowTime = string.Format("{0:yyyyMMdd}", DateTime.Now);
					if (!strOldDay.Equals(strNowTime))
					{
						bShareFist = true;
					}
				}
				else
				{
					bShareFist = false;
					return;
				}
			}

			//label
			RefreshBtnLable();
		}
		
		// Update is called once per frame
		void Update () 
		{
		
		}

		void RefreshBtnLable()
		{
			if(null != lableShare && null != lableShareFirst)
			{
				// Exactly one of the two share labels is shown, chosen by the bonus flag.
				if(bShareFist)
				{
					NGUITools.SetActive(lableShare.gameObject,false);
					NGUITools.SetActive(lableShareFirst.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(lableShare.gameObject,true);
					NGUITools.SetActive(lableShareFirst.gameObject, false);
				}
			}
		}

		void RefreshInfo()
		{
			//头像
			RefreshHeadIcon();
			//名字
			if (null != labelname)
			{
				labelname.text = PlayerInfo.Instance.strPlayerName;
			}

			//Mvp
			if (null != objTotalBroken)
			{
				NGUITools.SetActive(objTotalBroken,PlayerInfo.Instance.bLastBroken);
			}
			//BackGRound
			if(null != spriteBroken)
			{
				NGUITools.SetActive(spriteBroken.gameObject, PlayerInfo.Instance.bLastBroken);
			}

			//分数
			if (null != labelScore)
			{
				// iTotalScore is loaded only when labelScore is assigned; otherwise the share text
				// uses 0.
				iTotalScore = PlayerInfo.Instance.iLastRankScore;
				labelScore.text = iTotalScore.ToString();
			}

			RefreshRankInfo();

		}
		
		void RefreshRankInfo()
		{
			// All six references must be assigned. Otherwise the rank fields stay 0, and
			// DealShareContent later receives those zeros.
			if (labelLocalOld && labelLocalNew && labelGlobleOld && labelGlobleNew && objLocalNewScore && objGlobleNewScore)
			{
				iLocalOld = CxSingleton<PlayerInfo>.Instance.iLocal_old;
				iLocalNew = CxSingleton<PlayerInfo>.Instance.iLocal_new;
				iGlobleOld = CxSingleton<PlayerInfo>.Instance.iGloble_old;
				iGlobleNew = CxSingleton<PlayerInfo>.Instance.iGloble_new;

				labelLocalOld.text = iLocalOld.ToString();
				labelLocalNew.text = iLocalNew.ToString();
				labelGlobleOld.text = iGlobleOld.ToString();
				labelGlobleNew.text = iGlobleNew.ToString();

				// A smaller number is a better rank. The old value and the new-score marker are
				// turned on only when the rank improved, and they are never turned off here.
				if (iLocalNew < iLocalOld)
				{
					NGUITools.SetActive(labelLocalOld.gameObject, true);
					NGUITools.SetActive(objLocalNewScore, true);
				}

				if (iGlobleNew < iGlobleOld)
				{
					NGUITools.SetActive(labelGlobleOld.gameObject, true);
					NGUITools.SetActive(objGlobleNewScore, true);
				}
			}
		}
		
		void RefreshHeadIcon()
		{
			if (null != spriteHead)
			{
				switch (PlayerInfo.Instance.GetHeadType())
				{
					case EHeadType.EHeadType_ciwei:
					{
						spriteHead.spriteName = "Scene_Ciwei";
					}
					break;
					case EHeadType.EHeadType_lu:
					{
						spriteHead.spriteName = "Scene_Lu";
					}
					break;
					case EHeadType.EHeadType_tuzi:
					{
						spriteHead.spriteName = "Scene_Tuzi";
					}
					break;
					default :
						// A head type outside the three shown gets an empty sprite name.
						spriteHead.spriteName = string.Empty;
					break;
				}
			}
		}

		public void BtnClickClose()
		{
			CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIRankShare);
			// The rank list is opened by the coroutine one frame after the share window is closed.
			StartCoroutine("OpenRanklist");
		}

		IEnumerator OpenRanklist()
		{
			//wait next frame
			yield return 1;
			Window wdRanklist = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.Ranklist, (int)WindowLayer.RankList);
			wdRanklist.style = WindowActionStyle.None;
			wdRanklist.Open();
		}

		#region share
		void Jiequpingmu()
		{
			Application.CaptureScreenshot("Screenshot.png");
		}


		void Copy2LocalPrefab()
		{
            string fileName = Application.persistentDataPath + "/share.png";
			if (!File.Exists(fileName))
			{
				// The Resources texture is written out as a PNG once. Nothing is written if the
				// file already exists or the texture does not load.
				Texture2D tx = Resources.Load ("share") as Texture2D;
				if (null != tx)
				{
					File.WriteAllBytes(fileName, tx.EncodeToPNG());
				}
			}
		}
		
		string DealShareContent(int iOld, int iNew, int iScore)
		{
			string strContent = string.Empty;
			// When the rank improved, the text is chosen by the number of places gained. From 150
			// to 30 gives 120 places, which falls in the 101 to 500 band.
			if (iNew < iOld)
			{
				int iTotal = iOld-iNew;
				if (iTotal <= 10)
				{
					strContent = string.Format("周竞演得分{0}，从{1}名前进至{2}名，超越了{3}名玩家！我的知名度又提升了！来自点点那星星。", iScore, iOld, iNew, iTotal);
				}
				else if (iTotal <= 100)
				{
					strContent = string.Format("周竞演得分{0}，从{1}名前进至{2}名，超越了{3}名玩家！我即将成为巨星！来自点点那星星。", iScore, iOld, iNew, iTotal);
				}
				else if (iTotal <= 500)
				{
					strContent = string.Format("周竞演得分{0}，从{1}名前进至{2}名，超越了{3}名玩家！粉丝已经冲入我的家中！来自点点那星星。", iScore, iOld, iNew, iTotal);
				}
				else if (iTotal <= 1000)
				{
					strContent = string.Format("周竞演得分{0}，从{1}名前进至{2}名，超越了{3}名玩家！整个宇宙都是我的海报！来自点点那星星。", iScore, iOld, iNew, iTotal);
				}
				else
				{
					strContent = string.Format("周竞演得分{0}，从{1}名前进至{2}名，超越了{3}名玩家！一朝醒来是歌星！来自点点那星星。", iScore, iOld, iNew, iTotal);
				}
			}
			else //if (iNew >= iOld)
			{
				// Otherwise the text is chosen by the current rank, from above 2000 down to exact
				// ranks 3, 2 and 1. A rank of 0 or below leaves the content empty.
				if (iNew > 2000)
				{
					strContent = string.Format("周竞演当前名列全球第{0}位，将获得称号：自娱自乐，来自点点那星星。", iNew);
				}
				else if (iNew > 1000)
				{
					strContent = string.Format("周竞演当前名列全球第{0}位，将获得称号：草根明星，来自点点那星星。", iNew);
				}
				else if (iNew > 500)
				{
					strContent = string.Format("周竞演当前名列全球第{0}位，将获得称号：小有名气，来自点点那星星。", iNew);
				}
				else if (iNew > 100)
				{
					strContent = string.Format("周竞演当前名列全球第{0}位，将获得称号：家喻户晓，来自点点那星星。", iNew);
				}
				else if (iNew > 10)
				{
					strContent = string.Format("周竞演当前名列全球第{0}位，将获得称号：顶级歌星，欢迎挑战！来自点点那星星。", iNew);
				}
				else if (iNew > 3)
				{
					strContent = string.Format("周竞演当前名列全球第{0}位，将获得称号：天王巨星，欢迎挑战！来自点点那星星。", iNew);
				}
				else if (iNew == 3)
				{
					strContent = string.Format("周竞演当前名列全球第{0}位，我的手速快到你无法想象，有种来战！来自点点那星星。", iNew);
				}
				else if (iNew == 2)
				{
					strContent = string.Format("周竞演当前名列全球第{0}，每当我疯狂点击时，四周就刮起狂风！来自点点那星星。", iNew);
				}
				else if (iNew == 1)
				{
					strContent = string.Format("周竞演当前名列全球第{0}，我就是全球手速最快的人，颤抖吧少年！来自点点那星星。", iNew);
				}
			}
			return strContent;
		}

		public void BtnClickShare()
		{
			// The daily bonus is granted before the menu opens, whatever the share outcome turns
			// out to be.
			ShareAward();
			ShareMyInfo();
		}

		void ShareMyInfo()
		{
			Copy2LocalPrefab();
			// Only the global ranks feed the message.
			string strContent = DealShareContent(iGlobleOld, iGlobleNew, iTotalScore);
			
			Hashtable content = new Hashtable();
			content["content"] = strContent;
			string fileName = Application.persistentDataPath + "/share.png";
			if (File.Exists(fileName))
			{
				// The locally copied image is used when present; otherwise a fixed remote image is
				// used.
				content["image"] = fileName;
			}
			else
			{
				content["image"] = "http://203.0.113.10:8765/icon108x108.png";
			}
			content["title"] = "点点那星星,越点越开心";
			content["description"] = strContent;
			content["url"] = "http://www.play.cn/game/gamedetail/5061668.htm";
			content["type"] = Convert.ToString((int)ContentType.News);
			content["siteUrl"] = "http://www.play.cn/game/gamedetail/5061668.htm";
			content["site"] = "点点那星星";
			content["musicUrl"] = string.Empty;
			content["disableSSOWhenAuthorize"] = false;
			content["shareTheme"] = "classic";
			
			ShareResultEvent e = new ShareResultEvent(ShareResultHandler);
			// The arguments are: no platform list, a menu position of 100,100 with an upward
			// arrow, and ShareResultHandler as the callback.
			ShareSDK.showShareMenu(null, content, 100, 100, MenuArrowDirection.Up, e);
		}

		void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error=null, bool end=false)
		{	
			if (state == ResponseState.Success)
			{
				print ("share result :");
				print (MiniJSON.jsonEncode (shareInfo));
				CxSingleton<WindowManager>.Instance.ShowToast("分享成功!再送金币500！");
				// Each successful share adds 500 gold, on top of any first-share bonus from
				// ShareAward.
				CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(500);
				CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIRankShare);
			}
			else if (state == ResponseState.Fail)
			{
				// A failure reads error_code and error_msg from the error table.
				print ("fail! error code = " + error ["error_code"] + "; error msg = " + error ["error_msg"]);
			}
			else if (state == ResponseState.Cancel) 
			{
				print ("cancel !");
			}
		}
		#endregion

		void ShareAward()
		{
			// Storing the current time here is what blocks the bonus until the next calendar day.
			if(bShareFist)
			{
				string strNowTime = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
				ObscuredPrefs.SetString("LastShareTime:", strNowTime);
				CxSingleton<WindowManager>.Instance.ShowToast("金币 +500");
				CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(500);
				bShareFist = false;
				RefreshBtnLable();
			}
		}
	}
}
