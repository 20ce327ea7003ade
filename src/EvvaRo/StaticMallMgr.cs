/*
 * Indexes the shop items configured in items by their EGamePropType during Awake and serves
 * filtered views of them: diamond-priced in-game props, RMB-priced goods, shown diamond goods that
 * are not in-game props, and the single battle-full and tili entries. Each filtered list is built
 * on first request and then returned as the same cached List, so callers that change or sort it
 * change what later calls get.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MelsaNo;

namespace EvvaRo
{
	[PrefabAttribute("Prefab/StaticMallMgr")]
	public class StaticMallMgr : SingletonMono<StaticMallMgr>, IUnDestroyable {

		public GoodBaseInfo[] items;
		private bool bInit = false;

		Dictionary<EGamePropType, GoodBaseInfo> goodInfoMap = new Dictionary<EGamePropType, GoodBaseInfo>();

		List<GoodBaseInfo> listGameProp = new List<GoodBaseInfo>();
		List<GoodBaseInfo> listPropRMB = new List<GoodBaseInfo>();
		List<GoodBaseInfo> listPropDiamonld = new List<GoodBaseInfo>();

		private void InitPrefebTypes(GoodBaseInfo[] types)
		{
			if (bInit) { Debug.LogError("重复初始化。。。"); return; }

			foreach (GoodBaseInfo type in types)
			{
				// Keeps the first entry for a type and skips later ones, so each type maps to
				// exactly one item.
				if (goodInfoMap.ContainsKey(type.type)) { Debug.Log("重复的类型。。。"); continue; }
				goodInfoMap.Add(type.type, type);
			}
			bInit = true;
		}
		public void Awake()
		{
			InitPrefebTypes(items);
		}
		void Start () {
		}
		
		void Update () {
		}

		public List<GoodBaseInfo> GetGameProps()
		{
			// The cache counts as empty when nothing matched, so a filter with no matches rescans
			// the map on every call.
			if (listGameProp.Count > 0) { return listGameProp; }

			foreach (GoodBaseInfo pGoodBaseInfo in goodInfoMap.Values)
			{
				if (pGoodBaseInfo.bGameProp && pGoodBaseInfo.payType == EPaymentType.Payment_Diamond)
				{
					listGameProp.Add(pGoodBaseInfo);
				}
			}
			return listGameProp;
		}

		public List<GoodBaseInfo> GetPropsByTypeRMB()
		{
			if (listPropRMB.Count > 0) { return listPropRMB; }

			foreach (GoodBaseInfo pGoodBaseInfo in goodInfoMap.Values)
			{
				if (pGoodBaseInfo.payType == EPaymentType.Payment_RMB)
				{
					listPropRMB.Add(pGoodBaseInfo);
				}
			}
			return listPropRMB;
		}

		public GoodBaseInfo GetBattleFullProp()
		{
			// Item types are unique keys in the map, so at most one entry can match.
			foreach (GoodBaseInfo pGoodBaseInfo in goodInfoMap.Values)
			{
				if (pGoodBaseInfo.type == EGamePropType.Prop_battle_full)
				{
					return pGoodBaseInfo;
				}
			}
			return null;
		}

		public List<GoodBaseInfo> GetPropsByTypeDiamonld()
		{
			if (listPropDiamonld.Count > 0) { return listPropDiamonld; }

			foreach (GoodBaseInfo pGoodBaseInfo in goodInfoMap.Values)
			{
				if (pGoodBaseInfo.payType == EPaymentType.Payment_Diamond && !pGoodBaseInfo.bGameProp && pGoodBaseInfo.bShow)
				{
					listPropDiamonld.Add(pGoodBaseInfo);
				}
			}
			return listPropDiamonld;
		}

		public GoodBaseInfo GetHealthProp()
		{
			foreach (GoodBaseInfo pGoodBaseInfo in goodInfoMap.Values)
			{
				if (pGoodBaseInfo.type == EGamePropType.Prop_tili)
				{
					return pGoodBaseInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Selection sort by ascending fPrice, in place: for prices 3, 1, 2, pass 0 swaps 1 to the
		/// front giving 1, 3, 2, and pass 1 swaps 2 forward giving 1, 2, 3. Equal prices may change
		/// their relative order.
		/// </summary>
		public void ArreaSort(ref List<GoodBaseInfo> listInfo)
		{
			int minNumIndex = 0;
			for(int i = 0; i < listInfo.Count; i ++)
			{
				minNumIndex = i;
				for (int j = (i + 1); j < listInfo.Count; j ++)
				{
					if (listInfo[j].fPrice < listInfo[minNumIndex].fPrice)
					{
						minNumIndex = j;
					}
				}
				GoodBaseInfo temp = listInfo[minNumIndex];
				listInfo[minNumIndex] = listInfo[i];
				listInfo[i] = temp;
			}
		}
	}

	[System.Serializable]
	public class GoodBaseInfo
	{
		public EGamePropType type;
		public string goodName;
		public string spriteName;
		public string strContext;
		public string strContext2;

		public EPaymentType payType;
		public float fPrice;

		public bool bGameProp = false;
		public bool bShow = false;
	}
}
