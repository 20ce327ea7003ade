/*
 * At start, builds an order id from part of the session string plus a timestamp and logs it.
 * PayResult pulls named fields out of an ampersand-delimited payment result string.
 */
using UnityEngine;
using BCNet;
using EvvaRo;
using MelsaNo;
using System;
using JalreTia;

public class test0602 : MonoBehaviour
{
	private string payresult;
	private string strRet = "&detail_code=8888&type=2&order_id=112233&charge_point=01&price=1.0&message=支付成功&hiden=false";

	// Use this for initialization
	void Start ()
	{
		string strSession = SingletonMono<BCGameHttp>.Instance.strSession;
		// Takes seven characters starting at index 6; a session shorter than 13 characters throws
		// ArgumentOutOfRangeException.
		strSession = strSession.Substring(6, 7);

		string strTimeStamp = PublicFunction.GetTimeStamp(false);
		Debug.Log("ORDERID = " + strTimeStamp);

		strTimeStamp = strSession + strTimeStamp;
		Debug.Log("strSession = " + strSession);
		Debug.Log("ORDERID = " + strTimeStamp);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void PayResult(string result)
	{
		payresult = result;
		Debug.Log("PayResult:" + result);
		// Each field runs from just after its key up to the next key. "&detail_code=" is 13
		// characters long, so the value starts 13 past the key, which gives 8888 for strRet. The
		// keys must appear in this order, and message and hiden are not extracted.
		string detail_code = payresult.Substring(payresult.IndexOf("&detail_code=") + 13, payresult.IndexOf("&type=") - (payresult.IndexOf("&detail_code=") + 13));
		string type = payresult.Substring(payresult.IndexOf("&type=") + 6, payresult.IndexOf("&order_id=") - (payresult.IndexOf("&type=") + 6));
		string order_id = payresult.Substring(payresult.IndexOf("&order_id=") + 10, payresult.IndexOf("&charge_point=") - (payresult.IndexOf("&order_id=") + 10));
		string charge_point = payresult.Substring(payresult.IndexOf("&charge_point=") + 14, payresult.IndexOf("&price=") - (payresult.IndexOf("&charge_point=") + 14));
		string price = payresult.Substring(payresult.IndexOf("&price=") + 7, payresult.IndexOf("&message=") - (payresult.IndexOf("&price=") + 7));

		Debug.Log("detail_code:" + detail_code);
		Debug.Log("type:" + type);
		Debug.Log("order_id:" + order_id);
		Debug.Log("charge_point:" + charge_point);
		Debug.Log("price:" + price);
	}
}
