/*
 * Runs the purchase flow for an Android payment SDK. SendPayMsg builds an order id from the
 * session and a timestamp, then hands the request to BridavexAndroidUtils. The SDK later returns a
 * result string to PayResult, which splits it into fields. PayResult logs a failure event unless
 * detail_code is "1"; otherwise it calls CheckMyGood. CheckMyGood maps the charge point to a local
 * prop type, then delivers the goods, records first-charge and revenue analytics, updates player
 * state and refreshes any open windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using JalreTia;
namespace EvvaRo.Pay
{
    public class AYXduandai : MonoBehaviour {
        string ORDERDATE = string.Empty;
        /// <summary>
        /// Set by SendPayMsg to seven characters of the session followed by a timestamp, and sent
        /// to the SDK as the order id.
        /// </summary>
        string ORDERID = string.Empty;
        // Use this for initialization
	    void Start () {
    
        }
	
	    // Update is called once per frame
	    void Update () {
	    }

        public string paystr = string.Empty;

        //支付结果回调
        private void PayResult(string result)
        {
            string account = result;
            Debug.Log("PayResult:" + result);
         
            // The result string must hold the markers in the order detail_code, type, order_id,
            // charge_point, price, message, other. Each value is the text between its marker and
            // the next one. For example, "&detail_code=1&type=..." gives detail_code "1", since
            // the value starts 13 characters after "&detail_code=" begins and runs up to "&type=".
            string detail_code = account.Substring(account.IndexOf("&detail_code=") + 13, account.IndexOf("&type=") - (account.IndexOf("&detail_code=") + 13));
            string type = account.Substring(account.IndexOf("&type=") + 6, account.IndexOf("&order_id=") - (account.IndexOf("&type=") + 6));
            string order_id = account.Substring(account.IndexOf("&order_id=") + 10, account.IndexOf("&charge_point=") - (account.IndexOf("&order_id=") + 10));
            string charge_point = account.Substring(account.IndexOf("&charge_point=") + 14, account.IndexOf("&price=") - (account.IndexOf("&charge_point=") + 14));
            string price = account.Substring(account.IndexOf("&price=") + 7, account.IndexOf("&message=") - (account.IndexOf("&price=") + 7));
            string message = account.Substring(account.IndexOf("&message=") + 9, account.IndexOf("&other=") - (account.IndexOf("&message=") + 9));

            // Only "1" counts as success. Any other code, including an empty one, shows a toast
            // and logs the code and price, and no goods are given.
            if(detail_code!="1")
            {
                CxSingleton<WindowManager>.Instance.ShowToast("支付失败");
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("reason:", detail_code);
                dict.Add("price:", price);
                TalkingDataGA.OnEvent("支付失败", dict);
            }
            else
            {
                CheckMyGood(charge_point, order_id, price);
            }
        }

        void CheckMyGood(string charge_point, string order_id, string price)
        {
            // Prop_null means the charge point has no local prop type. In that case only the toast
            // in the else branch is shown, and nothing is delivered or recorded.
            MelsaNo.EGamePropType type = PublicFunction.ThirdPropType2LocalPropType(charge_point);
            if(type!=MelsaNo.EGamePropType.Prop_null)
            {
                // Delivery goes through the local pay controller first. The first-charge flag, the
                // analytics, the player tag and the mall refresh follow, in that order.
                SingletonMono<Jaltalia.Common.BridavexLocalPayCtrl>.Instance.CheckMyGood(charge_point, order_id, price);
                FirstChargeCheck();
                CollectNeedData(type,price);

                CxSingleton<PlayerInfo>.Instance.ChangeFirstChargeTag(type);
                RefreshRMBPay(type);
                Debug.Log("charge_point = " + charge_point);
                // Charge point "07" also adds 3000 gold and sets the "xinshoulibao" pref to 1. If
                // the LevelShow_top window is open, its top frame is refreshed so it reflects the
                // change.
                if(charge_point == "07")
                {
                    CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(3000);
                    ObscuredPrefs.SetInt("xinshoulibao", 1);
                    Window mainWin = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelShow_top);
                    if(mainWin!=null)
                    {
                        UITopFrame topTitle = mainWin.gameObject.GetComponent<UITopFrame>();
                        if (topTitle != null)
                        {
                            topTitle.RefreshXinshouLibao();
                        } 
                    } 
                }
            }
            else
                CxSingleton<WindowManager>.Instance.ShowToast("type == EGamePropType.Prop_null");
        }

        /// <summary>
        /// 刷新RMB页面信息
        /// </summary>
        void RefreshRMBPay(MelsaNo.EGamePropType type)
        {
            // The mall window is refreshed only if it is currently open and has a UIDiamonld
            // component.
            Window win = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.MallGotDiamonld);
            if (win != null)
            {
                UIDiamonld buyRMB = win.gameObject.GetComponent<UIDiamonld>();
                if (buyRMB != null)
                {
                    buyRMB.RefreshInfoByType(type);
                }
            }
        }

        void FirstChargeCheck()
        {
            // The "firstcharge" key makes the first-charge event fire only once, for as long as
            // the key stays in PlayerPrefs.
            if (!PlayerPrefs.HasKey("firstcharge"))
            {
                PlayerPrefs.SetInt("firstcharge",1);
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The level reported is iMaxLvOpen + 1, sent as a string.
                dict.Add("firstchargelevel:", (CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen+1).ToString());
                TalkingDataGA.OnEvent("玩家首次充值", dict);
            }
        }

        void CollectNeedData(MelsaNo.EGamePropType type, string price)
        {
            // A price with any non-number character converts to 0. For example, "6" gives 6, but
            // "6.00" gives 0 because '.' fails IsInt.
            int iPrice = ConvertToInt(price);
            double iRMBPrice = iPrice;
            // The charge id joins the message id with the current millisecond (0–999). For
            // example, message id 42 at millisecond 7 gives "427".
            string chargeId = (SingletonMono<BCNet.BCGameHttp>.Instance.iMsgId).ToString() + DateTime.Now.Millisecond.ToString();
            // The request and the success are reported back to back, because this runs only after
            // the SDK has already reported success.
            TDGAVirtualCurrency.OnChargeRequest(chargeId, PublicFunction.GameTypeToGameName(type), iRMBPrice, "CNY", Proptype2Diamonld(type), "AiYouxi");
            TDGAVirtualCurrency.OnChargeSuccess(chargeId);
        }

        /// <summary>
        /// Gives the diamond count reported to analytics for each prop type. Any type other than
        /// the five listed gives 0.
        /// </summary>
        double Proptype2Diamonld(MelsaNo.EGamePropType type)
        {
            double iDiamonld= 0;
            switch(type)
            {
                case MelsaNo.EGamePropType.Prop_diamond_1:
                    iDiamonld = 10;
                    break;
                case MelsaNo.EGamePropType.Prop_diamond_2:
                    iDiamonld = 66;
                    break;
                case MelsaNo.EGamePropType.Prop_diamond_3:
                    iDiamonld = 122;
                    break;
                case MelsaNo.EGamePropType.Prop_diamond_4:
                    iDiamonld = 188;
                    break;
                case MelsaNo.EGamePropType.Prop_diamond_5:
                    iDiamonld = 4800;
                    break;
                default:    break;
            }
            return iDiamonld;
        }

        int ConvertToInt(string strScore)
        {
            if (!IsInt(strScore))
            {
                return (0);
            }
            else
            {
                return (Convert.ToInt32(strScore));
            }
        }

        bool IsInt(string input)
        {
	        // Every character must pass Char.IsNumber, so a sign or a decimal point makes this
	        // return false.
	        for(int i=0; i<input.Length; i++)
	        {
		        if (!Char.IsNumber(input, i))
				{
                    return (false);
		        }
	        }
			
	        return (true);
        }
        
        /// <summary>
        /// 打开更多游戏界面
        /// </summary>
        public void MoreGame()
        {
            Jaltalia.SDK.BridavexAndroidUtils.getInstance().AYXMoreGame();
        }
        
        /// <summary>
        /// 游戏退出时调用
        /// </summary>
        public void ExitGame()
        {
            Jaltalia.SDK.BridavexAndroidUtils.getInstance().AYXExitGame();
        }

        //发起购物请求
        public void SendPayMsg(string strPayPoint)
        {
            ORDERDATE = System.DateTime.Now.ToString();
            string strSesession = SingletonMono<BCNet.BCGameHttp>.Instance.strSession;
            // Takes seven characters starting at index 6, so the session must be at least 13
            // characters long.
            strSesession = strSesession.Substring(6, 7);
            ORDERID = PublicFunction.GetTimeStamp(false);
            ORDERID = strSesession + ORDERID;
            
            // An empty service code makes AiYouXiPay log an error without calling Java, so no
            // PayResult follows.
            string strService = PublicFunction.ThirdPropType2AYXPayPoint(strPayPoint);
    
            int rmb = PublicFunction.ThirdPropType2LocalPrice(strPayPoint);

            Jaltalia.SDK.BridavexAndroidUtils.getInstance().AiYouXiPay(strService, ORDERID, strPayPoint, rmb.ToString());
            Dictionary<string, object> dict_funEnter = new Dictionary<string, object>();
            dict_funEnter.Add("charge_point:", strPayPoint);
            // The "open payment" event is logged right after the SDK call, whatever the payment's
            // outcome.
            TalkingDataGA.OnEvent("打开支付", dict_funEnter);
    
        }
    }
}
