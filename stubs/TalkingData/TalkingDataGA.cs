// Stand-in for the TalkingData game analytics SDK: logs each event.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId)
	{
		Debug.Log("TalkingDataGA.OnStart " + appId + " " + channelId);
	}

	public static void OnEnd()
	{
		Debug.Log("TalkingDataGA.OnEnd");
	}

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		string strParams = string.Empty;
		if (parameters != null)
		{
			foreach (KeyValuePair<string, object> pair in parameters)
			{
				strParams += " " + pair.Key + pair.Value;
			}
		}
		Debug.Log("TalkingDataGA.OnEvent " + actionId + strParams);
	}
}

public static class TDGAMission
{
	public static void OnBegin(string missionId)
	{
		Debug.Log("TDGAMission.OnBegin " + missionId);
	}

	public static void OnCompleted(string missionId)
	{
		Debug.Log("TDGAMission.OnCompleted " + missionId);
	}

	public static void OnFailed(string missionId, string cause)
	{
		Debug.Log("TDGAMission.OnFailed " + missionId + " " + cause);
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		Debug.Log("TDGAItem.OnPurchase " + item + " x" + itemNumber + " price " + priceInVirtualCurrency);
	}

	public static void OnUse(string item, int itemNumber)
	{
		Debug.Log("TDGAItem.OnUse " + item + " x" + itemNumber);
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		Debug.Log("TDGAVirtualCurrency.OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
	}

	public static void OnChargeSuccess(string orderId)
	{
		Debug.Log("TDGAVirtualCurrency.OnChargeSuccess " + orderId);
	}

	public static void OnReward(double virtualCurrencyAmount, string reason)
	{
		Debug.Log("TDGAVirtualCurrency.OnReward " + virtualCurrencyAmount + " " + reason);
	}
}
