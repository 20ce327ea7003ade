/*
 * Purchase window for health. RefreshInfo stores the good, shows its price and computes the
 * seconds until health is full. A once-per-second repeat counts that down as mm:ss and disables
 * buttonla when it reaches zero. The buy button sends a quantity-1 request to BCGameHttp.
 * ReceiveServerMsg then applies the result through PlayerInfo.BuyItem and, on success, reports the
 * purchase to analytics and the Android bridge.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
	public class UIBuyLife : MonoBehaviour 
	{
		#region Data
		private GoodBaseInfo	baseinfo		= null;
		private int 			iBuyNumber		= 1;
		#endregion
	
		#region Interface UI
		public UILabel			lableContext	= null;
		public UILabel			lableCost		= null;
		#endregion
		
		private int				iTotalLeftTime	= 0;
		private bool			bLifeFull		= false;
		
		public UIButton			buttonla		= null;
		
		void Start () 
		{
			// Runs immediately and then every second for the window's lifetime.
			InvokeRepeating("StartRefreshLeftTime", 0, 1);
		}
		
		void Update () 
		{
		
		}
		
		public void RefreshInfo(GoodBaseInfo baseinfo)
		{
	
			if(baseinfo != null)
			{
				this.baseinfo 				= baseinfo;
				
				int iCurHealth = PlayerInfo.Instance.GetPlayerHealth();
				if(iCurHealth < 30)
				{
					// Health caps at 30 with 300 s per point; e.g. health 27 gives 2 points, 600
					// s, plus PlayerInfo.iAddHealthLeftTime. At 30 or more, iTotalLeftTime keeps
					// its previous value.
					int iLeftHealth			= 30 - iCurHealth - 1;
					
					iTotalLeftTime			= iLeftHealth * 5 * 60; 
					
					iTotalLeftTime 		   += PlayerInfo.Instance.iAddHealthLeftTime;
				}
				
				
				if(lableCost != null)
				{
					lableCost.text = baseinfo.fPrice.ToString("F0");
				}
			}
		}

		private void StartRefreshLeftTime()
		{
			if(lableContext != null)
			{
				
				// At zero the full-health text is shown, and the buy button is disabled just once,
				// guarded by bLifeFull.
				if(iTotalLeftTime <= 0)
				{
					lableContext.text = "体力已经回满";
					if(!bLifeFull)
					{
						bLifeFull = true;
						if(buttonla != null)
						{
							buttonla.isEnabled = false;
						}
					}
				}
				else
				{
					// Decrements before display, so the first tick shows one second less than
					// computed.
					iTotalLeftTime--;
                    lableContext.text = string.Format("还有{0}才回满体力", SecondsToString(iTotalLeftTime));
				}
			}
		}
		
		/// <summary>
		/// Formats as zero-padded mm:ss, e.g. 605 gives "10:05"; zero or less gives an empty
		/// string, and minutes over 99 print more digits.
		/// </summary>
		private string SecondsToString(int iLeftSeconds)
		{
			string strRet = string.Empty;
			if(iLeftSeconds > 0)
			{
				int iMinute 		= iLeftSeconds / 60;
				int iSecond 		= iLeftSeconds % 60;
				
				string strMinute 	= iMinute.ToString();
				if(iMinute <= 9)
				{
					strMinute = "0" + strMinute;
				}
				
				string strSecond 	= iSecond.ToString();
				if(iSecond <= 9)
				{
					strSecond = "0" + strSecond;
				}
				
				strRet = strMinute + ":" + strSecond;
			}
			return strRet;
		}
		
		#region UI interface
		
		public void BtnClickBuyItem()
		{	
			if(baseinfo != null)
			{
				//先请求服务器,服务器返回后再进行付款处理
				SingletonMono<BCNet.BCGameHttp>.Instance.RequestBuyItem((int)baseinfo.type, 1);
			}
		}
		
		public void BtnClickCloseMyself()
		{
			CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.BuyPropLife);
		}

		#endregion
		
		#region Http interface
		#region 以下是服务器交互部分,向服务器发送消息和接受消息
		
		public void ReceiveServerMsg(bool bSuccess)
		{
			if(baseinfo != null)
			{	
				// iBuyNumber stays 1 in this class; BuyItem also receives failed results through
				// bSuccess.
				CxSingleton<PlayerInfo>.Instance.BuyItem(baseinfo, iBuyNumber, bSuccess);
				if(bSuccess)
				{
					TDGAItem.OnPurchase(PublicFunction.GameTypeToGameName(baseinfo.type), 1, baseinfo.fPrice);
					TDGAItem.OnUse(PublicFunction.GameTypeToGameName(baseinfo.type), 1);
					
					Jaltalia.SDK.BridavexAndroidUtils.getInstance().buy( PublicFunction.GameTypeToGameName(baseinfo.type), 1, (int)(baseinfo.fPrice ));						
				}
			}
		}
		#endregion
		#endregion
	}
}
