/*
 * Keeps a persistent queue of payment orders that still need server confirmation, stored in
 * ObscuredPrefs under three key prefixes plus an index. CheckMyGood adds a new order and sends it
 * to the server. ReceiveOrderSyncMsg marks the current order done when the server reply is final.
 * Every 361st Update, AutoSendLocalOreder removes finished orders, rewrites the stored slots from
 * index 0 and resends the first pending order. InitData loads the stored orders back into the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EvvaRo;
using MelsaNo;
using JalreTia;
using BCNet;
using Jaltalia.SDK;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Jaltalia.Common
{
	public class BridavexLocalPayCtrl : EvvaRo.SingletonMono<BridavexLocalPayCtrl>, EvvaRo.IUnDestroyable
	{
		public BridavexLocalPayCtrl() {}
		
		private const int iMaxOrder = 5;

		private const string strKeyHead_order = "NoneReportOrder";
		private const string strKeyHead_point = "localorderpoint";
		private const string strKeyHead_price = "localorderprice";

		private const int iCheckPer = 360;

		private enum EOrderType
		{
			EORDER_null,
			EORDER_Reported,
			EORDER_Reporting,
			EORDER_ReportFailed,
			EORDER_prepare
		};

		private class LocalPayCtrlHelper
		{
			public string orderData;
			/// <summary>
			/// New and reloaded orders start as EORDER_prepare. Confirmed orders become
			/// EORDER_Reported and are removed on the next sweep.
			/// </summary>
			public EOrderType orderType;

			public string charge_point;
			public string price;
		}

		private List<LocalPayCtrlHelper> listOrder = new List<LocalPayCtrlHelper>();
		/// <summary>
		/// The id of the order awaiting a server reply; empty while none is awaited.
		/// </summary>
		private string curOrder;

		private int iCurCount = 0;

		public void TestFunc()
		{
			// Writes one sample order into slot 0.
			ObscuredPrefs.SetString(strKeyHead_order + "0", "3");
			ObscuredPrefs.SetString(strKeyHead_point + "0", "01");
			ObscuredPrefs.SetString(strKeyHead_price + "0", "1231");
		}
		
		public void InitData()
		{
			listOrder.Clear();

			for (int i = 0; i < iMaxOrder; i++)
			{
				// Slots are read in order and the loop stops at the first gap. At most five orders
				// are loaded, even when more were written.
				if (ObscuredPrefs.HasKey(strKeyHead_order + i.ToString()))
				{
					LocalPayCtrlHelper temp = new LocalPayCtrlHelper();
					temp.orderData = ObscuredPrefs.GetString(strKeyHead_order + i.ToString(), string.Empty);
					temp.charge_point = ObscuredPrefs.GetString(strKeyHead_point + i.ToString(), string.Empty);
					temp.price = ObscuredPrefs.GetString(strKeyHead_price + i.ToString(), string.Empty);
					temp.orderType = EOrderType.EORDER_prepare;

					listOrder.Add(temp);
				}
				else
				{
					break;
				}
				
			}
		}

		void DeleteOrder( string order_id)
		{
			for (int i = 0; i < listOrder.Count; i++)
			{
				LocalPayCtrlHelper temp = listOrder [i];
				// With duplicate ids only the first match is marked. The entry stays in the list
				// until the next sweep.
				if( null != temp
				   && temp.orderData == order_id	)
				{
					temp.orderType = EOrderType.EORDER_Reported;
					break;
				}
			}
		}

		public void InsertNewOrder(string charge_point, string order_id, string price)
		{
			if (order_id.Length > 0 )
			{
				LocalPayCtrlHelper temp = new LocalPayCtrlHelper();
				temp.orderData = order_id;
				temp.orderType = EOrderType.EORDER_prepare;
				temp.charge_point = charge_point;
				temp.price = price;
				
				listOrder.Add(temp);
			}
		}

		void AutoSendLocalOreder()
		{
			for (int i = listOrder.Count - 1; i >= 0; i--)
			{
				LocalPayCtrlHelper temp = listOrder[i];
				if (null != temp && temp.orderType == EOrderType.EORDER_Reported)
				{
					listOrder.RemoveAt(i);
				}
			}

			// Deletes stored slots from index 0 up to the first gap, then writes the list back
			// from index 0, so the stored slots always match the list order.
			for (int i = 0; i < iMaxOrder; i++)
			{
				if (ObscuredPrefs.HasKey(strKeyHead_order + i.ToString()))
				{
					ObscuredPrefs.DeleteKey(strKeyHead_order + i.ToString());
					ObscuredPrefs.DeleteKey(strKeyHead_point + i.ToString());
					ObscuredPrefs.DeleteKey(strKeyHead_price + i.ToString());
				}
				else
				{
					break;
				}
			}

			for (int i = 0; i < listOrder.Count; i++)
			{
				ObscuredPrefs.SetString(strKeyHead_order + i.ToString(), listOrder[i].orderData);
				ObscuredPrefs.SetString(strKeyHead_point + i.ToString(), listOrder[i].charge_point);
				ObscuredPrefs.SetString(strKeyHead_price + i.ToString(), listOrder[i].price);
			}
			

			// Only the first order is sent per sweep. It keeps its prepare state after being sent,
			// so it is sent again every sweep until a final reply marks it.
			if (listOrder.Count > 0 &&
			   null != listOrder[0] &&
			   listOrder[0].orderType == EOrderType.EORDER_prepare)
			{
				//one time one order
				CheckMyGood(listOrder[0]);
			}
		}

		void CheckMyGood(LocalPayCtrlHelper sender)
		{
			if (null != sender)
			{
				curOrder = sender.orderData;
				SingletonMono<BCGameHttp>.Instance.RequestSubdiamond(ConvertToInt(sender.charge_point), ((int)SF_SDKType.SDK_IGAME).ToString(), sender.orderData);
			}
		}

		public void CheckMyGood(string charge_point, string order_id, string price)
		{
			// All three values must be non-empty; otherwise the order is neither queued nor sent.
			if (charge_point.Length > 0 && order_id.Length > 0 && price.Length > 0)
			{
				//one time one order
				curOrder = order_id;
				InsertNewOrder(charge_point, order_id, price);
				SingletonMono<BCGameHttp>.Instance.RequestSubdiamond(ConvertToInt(charge_point), ((int)SF_SDKType.SDK_IGAME).ToString(), order_id);
			}
		}

		public void ReceiveOrderSyncMsg(SF_SDKChargeCode senderType)
		{
			// Replies are ignored while no order is awaited.
			if (!string.IsNullOrEmpty(curOrder))
			{
				switch (senderType)
				{
					//received True result
					case SF_SDKChargeCode.SUCC:
					case SF_SDKChargeCode.FAILED:
					case SF_SDKChargeCode.DELAY:
					case SF_SDKChargeCode.ORDERMULTI:
					{
						DeleteOrder(curOrder);
						curOrder = string.Empty;
					}
					break;
					//received False result
				case SF_SDKChargeCode.NETWORKBUSY:
				{
						//keep it
					curOrder = string.Empty;
				}
					break;
				default:
					break;
				} 
			}
		}
		
		private int ConvertToInt(string strScore)
		{
			// Returns 0 when any character is non-numeric, so '0a' gives 0 and '06' gives 6.
			bool isNumber = IsInt(strScore);
			if (!isNumber)
			{
				return 0;
			}
			return Convert.ToInt32(strScore);
		}
		
		private bool IsInt(string input)
		{
			for (int i = 0; i < input.Length; i++)
			{
				if (!Char.IsNumber(input, i))
				{
					return false;
				}
			}
			return true;
		}

		void Update()
		{
			// The counter runs 0 to 360, so the sweep runs on every 361st frame.
			if (iCurCount >= iCheckPer)
			{
				AutoSendLocalOreder();
				iCurCount = 0;
			}
			else
			{
				iCurCount++;
			}
		}
	}
}
