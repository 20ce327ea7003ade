/*
 * Bridges an Android payment SDK into the game. InitPaySDK hands a Java class an '&key=value'
 * settings string that includes the object name and the names of the initResult and PayResult
 * methods. PayResult cuts the fields out of the SDK's reply. A failure code ends in a toast and an
 * analytics event; success goes to CheckMyGood. CheckMyGood asks the game server to credit the
 * item, then records the first charge, reports the charge to TalkingData tracking and refreshes
 * the diamond mall window.
 */
using UnityEngine;
using EvvaRo;
using System.Collections.Generic;
using MelsaNo;
using JalreTia;
using BCNet;
using Jaltalia.SDK;

using CodeStage.AntiCheat.ObscuredTypes;

namespace EvvaRo.Pay
{
	public class CKYFduandai : UnityEngine.MonoBehaviour 
	{
		enum ECHANNEL
		{
			ECHL_coolpad = 1
		}

		private AndroidJavaClass jc;
		private AndroidJavaObject jo;
		private AndroidJavaClass cls_PayInterface;
		
		public string MERID = "YOUR_MER_ID";
		public string OPENAPPID = "YOUR_OPENAPP_ID";
		public string subchannelid = "2";
		

		private string ORDERDATE = "2014-12-18";
		private string ORDERID = "6666i1bLQl6jGHyXo1kgfasdf";
		
		private string CAMERANAME = "Main Camera";
		private string INITRESULT = "initResult";
		private string PAYRESULT = "PayResult";
		public string initstr = string.Empty;
		public string paystr = string.Empty;
		public string title = string.Empty;
		public string initresult = string.Empty;
		public string payresult = string.Empty;
		public string message = string.Empty;
		public string detail_code = string.Empty;
		public string price = string.Empty;
		public string charge_point = string.Empty;
		public string type = string.Empty;

		public string[] CHARGE_POINTS = new string[]{"01", "02", "03", "04", "05", "06"};
		
		public string order_id = string.Empty;
		public string hiden = string.Empty;
		
		private string MAINBG1 = "assets:/01.png";
		private string MAINBG2 = "assets:/02.png";
		private string MAINBG3 = "assets:/03.png";
		private string MAINBG4 = "assets:/04.png";
		private string MAINBG5 = "assets:/05.png";
		private string MAINBG6 = "assets:/06.png";
		
		private string OKBG = "assets:/Enter.png";
		private string CANCELBG = "assets:/Close.png";
		
		private string OKX = "35";
		private string OKY = "390";
		private string CANCELX = "570";
		private string CANCELY = "0";
		
		
		void Awake() 
		{
		}
		
		// Use this for initialization
		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update () 
		{
		}

		
		void InitPaySDK()
		{
			// Every pair, the first included, starts with '&'. INITRESULT and PAYRESULT carry the
			// names of the initResult and PayResult methods of this class.
			initstr
				= "&camera_name="+CAMERANAME+"&init_result=" + INITRESULT+ "&pay_result="+ PAYRESULT+"&mer_id="+MERID+"&openapp_id="+OPENAPPID+"&subchannelid=" + subchannelid;;
			jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			// Without the current activity the SDK is never initialised; only a toast is shown.
			if (jo == null) 
			{
				CxSingleton<WindowManager>.Instance.ShowToast("jo == null");
				return;			
			}
			cls_PayInterface = new AndroidJavaClass ("com.ehoo.PayInterface");
			cls_PayInterface.CallStatic ("initPaySDK",jo,initstr);
		}	

		public void SendPayMsg(string strPayPoint)
		{
			// strPayPoint is ignored. The method only shows a notice that top-up is unavailable
			// during testing, and makes no SDK call.
			CxSingleton<WindowManager>.Instance.ShowToast("测试期间暂不支持充值");
		}

		void initResult(string result)
		{
			initresult = result;
			// Only the first init result is copied into title; later callbacks change initresult
			// alone.
			if (title == string.Empty) 
			{
				title = result;
			}
		}

		void PayResult(string result)
		{
			payresult = result;
			// Each field is the text between its marker and the next one, so the reply must hold
			// the markers in the order detail_code, type, order_id, charge_point, price, message.
			// The added numbers are the marker lengths, such as 13 for '&detail_code='.
			// '&detail_code=8888&type=1&order_id=A7&charge_point=02&price=600&message=ok' yields
			// 8888, 1, A7, 02 and 600.
			string strDetailCode = payresult.Substring(payresult.IndexOf("&detail_code=") + 13, payresult.IndexOf("&type=") - (payresult.IndexOf("&detail_code=") + 13));
			string strType = payresult.Substring(payresult.IndexOf("&type=") + 6, payresult.IndexOf("&order_id=") - (payresult.IndexOf("&type=") + 6));
			string strOrderId = payresult.Substring(payresult.IndexOf("&order_id=") + 10, payresult.IndexOf("&charge_point=") - (payresult.IndexOf("&order_id=") + 10));
			string strChargePoint = payresult.Substring(payresult.IndexOf("&charge_point=") + 14, payresult.IndexOf("&price=") - (payresult.IndexOf("&charge_point=") + 14));
			string strPrice = payresult.Substring(payresult.IndexOf("&price=") + 7, payresult.IndexOf("&message=") - (payresult.IndexOf("&price=") + 7));			
			
			// Any code other than 8888 takes the failure path, which sends no server request.
			if (strDetailCode != "8888") 
			{
				CxSingleton<WindowManager>.Instance.ShowToast("支付失败");

				Dictionary<string, object> kv = new Dictionary<string, object>();
				kv.Add("reason:", strDetailCode);
				kv.Add("price:", strPrice);
				TalkingDataGA.OnEvent("支付失败", kv);

				return;
			}
			CheckMyGood(strChargePoint, strOrderId, strPrice);
		}

		void CheckMyGood(string charge_point, string order_id, string price)
		{
			// An unknown charge point maps to Prop_null, so nothing is credited or tracked.
			EGamePropType type = PublicFunction.ThirdPropType2LocalPropType(charge_point);
			if (type != EGamePropType.Prop_null)
			{
				// The charge point is sent as an int, so '02' becomes 2 and a non-numeric point
				// becomes 0.
				SingletonMono<BCGameHttp>.Instance.RequestSubdiamond(ConvertToInt(charge_point), ((int)SF_SDKType.SDK_CAIKEYIFU).ToString(),order_id );
				FirstChargeCheck();
				CollectNeedData(type, price);
				CxSingleton<PlayerInfo>.Instance.ChangeFirstChargeTag(type);
				RefreshRMBPay(type);
			} 
			else 
			{
				CxSingleton<WindowManager>.Instance.ShowToast("type == EGamePropType.Prop_null");
			}
		}

		private void RefreshRMBPay(EGamePropType type)
		{
			Window windowRMB = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.MallGotDiamonld);
			if (windowRMB != null)
			{
				UIDiamonld comRMBPay = windowRMB.gameObject.GetComponent<UIDiamonld>();
				if (comRMBPay != null)
				{
					comRMBPay.RefreshInfoByType(type);
				}
			}
		}

		private void FirstChargeCheck()
		{
			// The key is written before the event is sent, so the first-charge event fires once
			// while the key exists. The event reports the level iMaxLvOpen plus one.
			if (!PlayerPrefs.HasKey("firstcharge"))
			{
				PlayerPrefs.SetInt("firstcharge", 1);
				Dictionary<string, object> kv = new Dictionary<string, object>();
				kv.Add("firstchargelevel:", (CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen + 1).ToString());
				TalkingDataGA.OnEvent("玩家首次充值", kv);
			}
		}

		void CollectNeedData(EGamePropType type, string price)
		{
			// The last two characters are dropped before parsing, so '600' is tracked as 6.0. The
			// price needs at least two characters.
			price = price.Substring(0,price.Length - 2);
			int p = ConvertToInt(price);
			double curprice = (double)p;

			// The tracking id joins the message id and the current millisecond as text; 42 and 7
			// give '427'.
			string ordID = SingletonMono<BCGameHttp>.Instance.iMsgId.ToString () + System.DateTime.Now.Millisecond.ToString ();
			TDGAVirtualCurrency.OnChargeRequest (ordID, PublicFunction.GameTypeToGameName (type), curprice, "CNY", Proptype2Diamonld (type), "CaikeYifu");
			TDGAVirtualCurrency.OnChargeSuccess (ordID);
		}

		/// <summary>
		/// Maps the five diamond item types to the currency amount sent with the charge report; any
		/// other type gives 0.
		/// </summary>
		double Proptype2Diamonld(EGamePropType type)
		{
			double reward = 0;
			switch(type)
			{
				case EGamePropType.Prop_diamond_1:
				{
					reward = 10;
				}
					break;
				case EGamePropType.Prop_diamond_2:
				{
					reward = 66;
				}
					break;
				case EGamePropType.Prop_diamond_3:
				{
					reward = 122;
				}
					break;
				case EGamePropType.Prop_diamond_4:
				{
					reward = 188;
				}
					break;
				case EGamePropType.Prop_diamond_5:
				{
					reward = 4800;
				}
					break;
				default:
					break;
			}

			return reward;
		}


		/// <summary>
		/// Returns 0 when any character is non-numeric, so '0a' gives 0 and '06' gives 6.
		/// </summary>
		private int ConvertToInt(string strScore)
		{
			bool isNumber = IsInt(strScore);
			if (!isNumber)
			{
				return 0;
			}
			return System.Convert.ToInt32(strScore);
		}
		
		private bool IsInt(string input)
		{
			for (int i = 0; i < input.Length; i++)
			{
				if (!System.Char.IsNumber(input, i))
				{
					return false;
				}
			}
			return true;
		}
		
	}
}
