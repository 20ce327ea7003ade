/*
 * Purchase window for one game prop. RefreshInfo fills the icon, name, text, quantity, cost and
 * payment icon from a GoodBaseInfo. Gold-paid game props are sold in threes, at three times the
 * unit price. The buy button sends a request to BCGameHttp. ReceiveServerMsg applies the result
 * through PlayerInfo.BuyItem and, on success, reports it to analytics and the Android bridge.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
	public class UIBuyProp : MonoBehaviour 
	{
		#region Data
		private GoodBaseInfo	baseinfo		= null;		
		private int 			iBuyNumber		= 1;
		#endregion
	
		#region Interface UI
		public UISprite			spriteGood		= null;
		public UILabel			lableBuyNumber	= null;
		public UILabel			lableContext	= null;
		public UILabel			lableCost		= null;
		public UISprite			spritePayType	= null;	
		public UILabel			lableName		= null;
		#endregion
					
		void Start () 
		{
		
		}
		
		void Update () 
		{
		
		}
		
		public void RefreshInfo(GoodBaseInfo baseinfo)
		{
			if(baseinfo != null)
			{
				this.baseinfo 				= baseinfo;

				if(spriteGood != null)
				{
					spriteGood.spriteName	= baseinfo.spriteName;
				}
				
				if(lableBuyNumber != null)
				{
					// Gold-paid game props use quantity 3; every other good uses 1.
					if(baseinfo.bGameProp && baseinfo.payType == EPaymentType.Payment_Gold)
					{
						lableBuyNumber.text = "x3";
						iBuyNumber			= 3;
					}
					else
					{
						lableBuyNumber.text = string.Empty;
						iBuyNumber			= 1;
					}
					
					// Prop_battle_full hides the quantity label but keeps the iBuyNumber chosen
					// above.
					if(baseinfo.type == EGamePropType.Prop_battle_full)
					{
						lableBuyNumber.text = string.Empty;
					}
				}
				
				if(lableContext != null)
				{
					lableContext.text = baseinfo.strContext;
				}
				
				if(lableName != null)
				{
					lableName.text = baseinfo.goodName;
				}
				
				if(lableCost != null)
				{
					if(baseinfo.bGameProp && baseinfo.payType == EPaymentType.Payment_Gold)
					{
						// Cost for three is truncated to int, e.g. fPrice 50 shows "150".
						lableCost.text = ((int)(baseinfo.fPrice * 3)).ToString();
					}
					else
					{
						lableCost.text = baseinfo.fPrice.ToString("F0");
					}
				}
					
				if(spritePayType != null)
				{
					switch(baseinfo.payType)
					{
						case EPaymentType.Payment_Gold:
							spritePayType.spriteName = "UI_Icon_Gold"; 
							break;
						case EPaymentType.Payment_Diamond:
							spritePayType.spriteName = "UI_Icon_Diamonds"; 
							break;
						// RMB payment leaves the pay-type sprite unchanged.
						case EPaymentType.Payment_RMB:
							
							break;
					};
				}
			}
		}
		
		#region UI interface
		public void BtnClickBuyItem()
		{	
			if(baseinfo != null)
			{
				//先请求服务器,服务器返回后再进行付款处理
				SingletonMono<BCNet.BCGameHttp>.Instance.RequestBuyItem((int)baseinfo.type, 3);
			}
		}
		
		public void BtnClickCloseMyself()
		{
			CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.BuyProp);
		}

		#endregion
		
		#region Http interface
		#region 以下是服务器交互部分,向服务器发送消息和接受消息
		
		public void ReceiveServerMsg(bool bSuccess)
		{
			if(baseinfo != null)
			{
				CxSingleton<PlayerInfo>.Instance.BuyItem(baseinfo, iBuyNumber, bSuccess);
				if(bSuccess)
				{
					// Analytics and the Android bridge always get quantity 3 and the unit price.
					TDGAItem.OnPurchase(PublicFunction.GameTypeToGameName(baseinfo.type), 3, baseinfo.fPrice);
					TDGAItem.OnUse(PublicFunction.GameTypeToGameName(baseinfo.type), 3);
					
					Jaltalia.SDK.BridavexAndroidUtils.getInstance().buy( PublicFunction.GameTypeToGameName(baseinfo.type), 3, (int)(baseinfo.fPrice ));	
				}
			}
		}
		#endregion
		#endregion
	}
}
