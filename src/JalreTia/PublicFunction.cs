using System;
using System.Collections.Generic;
using UnityEngine;
using MelsaNo;
using EvvaRo;

namespace JalreTia
{
    /// <summary>
    /// Helpers shared by the windows, the guide, the board and the pay code.
    /// </summary>
    public static class PublicFunction
    {
        /// <summary>
        /// Sorting order that puts a guided cell's sprites above the others on the board.
        /// </summary>
        private const int iGuideSortingOrder = 10;

        /// <summary>
        /// Lifts a board cell for a guide step: its sprites draw on top, the outer frame and the
        /// finger show.
        /// </summary>
        public static void SetCellShowInGuide(GameObject objCell)
        {
            if (objCell == null)
            {
                return;
            }
            SpriteRenderer[] renders = objCell.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].sortingOrder = iGuideSortingOrder;
            }
            CellControl cell = objCell.GetComponent<CellControl>();
            if (cell != null)
            {
                if (cell.objCellWaikuang != null)
                {
                    NGUITools.SetActive(cell.objCellWaikuang, true);
                }
                cell.OpenCellGuiderFinger();
            }
        }

        /// <summary>
        /// Undoes SetCellShowInGuide.
        /// </summary>
        public static void SetCellShowInDefault(GameObject objCell)
        {
            if (objCell == null)
            {
                return;
            }
            SpriteRenderer[] renders = objCell.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].sortingOrder = 0;
            }
            CellControl cell = objCell.GetComponent<CellControl>();
            if (cell != null)
            {
                cell.SetLiMianDefault();
                cell.CloseCellGuiderFinger();
            }
        }

        /// <summary>
        /// Worldwide rank award: a cup and a title. The title steps are the ones the share text
        /// names (sharetoother.DealShareContent); past 2000 there is no cup.
        /// </summary>
        public static void SetGlobleAward(UISprite spriteCup, UILabel lableName, int iRank)
        {
            string strSprite = string.Empty;
            string strName = string.Empty;
            if (iRank <= 0)
            {
            }
            else if (iRank <= 3)
            {
                strSprite = "UI_Cup_Diamond";
                strName = "超级巨星";
            }
            else if (iRank <= 10)
            {
                strSprite = "UI_Cup_Platina";
                strName = "天王巨星";
            }
            else if (iRank <= 100)
            {
                strSprite = "UI_Cup_Gold";
                strName = "顶级歌星";
            }
            else if (iRank <= 500)
            {
                strSprite = "UI_Cup_Silver";
                strName = "家喻户晓";
            }
            else if (iRank <= 1000)
            {
                strSprite = "UI_Cup_Copper";
                strName = "小有名气";
            }
            else if (iRank <= 2000)
            {
                strSprite = "UI_Cup_Wood";
                strName = "草根明星";
            }
            else
            {
                strName = "自娱自乐";
            }

            if (spriteCup != null)
            {
                spriteCup.spriteName = strSprite;
            }
            if (lableName != null)
            {
                lableName.text = strName;
            }
        }

        /// <summary>
        /// Group rank award (a group holds 15 players): diamonds for the first three, gold down
        /// to 15th, nothing after.
        /// </summary>
        public static void SetLocalAward(UISprite spriteAward, UILabel lableAward, int iRank)
        {
            string strSprite = "UI_Icon_Gold";
            int iValue = 0;
            if (iRank <= 0)
            {
            }
            else if (iRank == 1)
            {
                strSprite = "UI_Icon_Diamonds";
                iValue = 30;
            }
            else if (iRank == 2)
            {
                strSprite = "UI_Icon_Diamonds";
                iValue = 20;
            }
            else if (iRank == 3)
            {
                strSprite = "UI_Icon_Diamonds";
                iValue = 10;
            }
            else if (iRank <= 5)
            {
                iValue = 5000;
            }
            else if (iRank <= 10)
            {
                iValue = 3000;
            }
            else if (iRank <= 15)
            {
                iValue = 1000;
            }

            if (spriteAward != null)
            {
                spriteAward.spriteName = iValue > 0 ? strSprite : string.Empty;
            }
            if (lableAward != null)
            {
                lableAward.text = iValue > 0 ? "X" + iValue.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Item name for the analytics and SDK calls. The four props are named as their guide
        /// steps spell them (AKQ, WMLM, NCGS, NCF).
        /// </summary>
        public static string GameTypeToGameName(EGamePropType type)
        {
            string strName = string.Empty;
            switch (type)
            {
                case EGamePropType.Prop_addtime:
                    strName = "安可曲";
                    break;
                case EGamePropType.Prop_perfectend:
                    strName = "完美落幕";
                    break;
                case EGamePropType.Prop_warmplace:
                    strName = "暖场歌手";
                    break;
                case EGamePropType.Prop_badman:
                    strName = "闹场粉";
                    break;
                case EGamePropType.Prop_tili:
                    strName = "体力";
                    break;
                case EGamePropType.Prop_diamond_1:
                case EGamePropType.Prop_diamond_2:
                case EGamePropType.Prop_diamond_3:
                case EGamePropType.Prop_diamond_4:
                case EGamePropType.Prop_diamond_5:
                    strName = "钻石" + ((int)type - (int)EGamePropType.Prop_diamond_1 + 1).ToString();
                    break;
                case EGamePropType.Prop_gold_1:
                case EGamePropType.Prop_gold_2:
                case EGamePropType.Prop_gold_3:
                case EGamePropType.Prop_gold_4:
                case EGamePropType.Prop_gold_5:
                    strName = "金币" + ((int)type - (int)EGamePropType.Prop_gold_1 + 1).ToString();
                    break;
                case EGamePropType.Prop_battle_full:
                    strName = "竞演次数";
                    break;
                case EGamePropType.Prop_libao_chaozhi:
                    strName = "超值礼包";
                    break;
                case EGamePropType.Prop_libao_tuhao:
                    strName = "土豪礼包";
                    break;
                case EGamePropType.Prop_libao_xinshou:
                    strName = "新手礼包";
                    break;
                default:
                    break;
            }
            return strName;
        }

        /// <summary>
        /// Pay point of the pay SDK to the good it sells: "01".."04" the diamond packs (as
        /// UIDiamonldCell sends them), "05".."07" the gift packs ("07" the starter pack, see
        /// AYXduandai). Any other point is Prop_null.
        /// </summary>
        public static EGamePropType ThirdPropType2LocalPropType(string strPoint)
        {
            EGamePropType type = EGamePropType.Prop_null;
            switch (strPoint)
            {
                case "01":
                    type = EGamePropType.Prop_diamond_1;
                    break;
                case "02":
                    type = EGamePropType.Prop_diamond_2;
                    break;
                case "03":
                    type = EGamePropType.Prop_diamond_3;
                    break;
                case "04":
                    type = EGamePropType.Prop_diamond_4;
                    break;
                case "05":
                    type = EGamePropType.Prop_libao_chaozhi;
                    break;
                case "06":
                    type = EGamePropType.Prop_libao_tuhao;
                    break;
                case "07":
                    type = EGamePropType.Prop_libao_xinshou;
                    break;
                default:
                    break;
            }
            return type;
        }

        /// <summary>
        /// Price in yuan of a pay point: the price of its good in StaticMallMgr. 0 for an unknown
        /// point.
        /// </summary>
        public static int ThirdPropType2LocalPrice(string strPoint)
        {
            EGamePropType type = ThirdPropType2LocalPropType(strPoint);
            if (type != EGamePropType.Prop_null)
            {
                foreach (GoodBaseInfo info in SingletonMono<StaticMallMgr>.Instance.items)
                {
                    if (info != null && info.type == type)
                    {
                        return (int)info.fPrice;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// The AiYouXi tools alias of a pay point ("01" gives "TOOL1"); empty for an unknown point,
        /// which AiYouXiPay refuses.
        /// </summary>
        public static string ThirdPropType2AYXPayPoint(string strPoint)
        {
            if (ThirdPropType2LocalPropType(strPoint) == EGamePropType.Prop_null)
            {
                return string.Empty;
            }
            return "TOOL" + Convert.ToInt32(strPoint).ToString();
        }

        /// <summary>
        /// Unix time now: seconds when bSecond, else milliseconds.
        /// </summary>
        public static string GetTimeStamp(bool bSecond)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            if (bSecond)
            {
                return Convert.ToInt64(ts.TotalSeconds).ToString();
            }
            return Convert.ToInt64(ts.TotalMilliseconds).ToString();
        }

        /// <summary>
        /// iCount distinct numbers out of 1..iMax-1, in random order (fewer when there are not
        /// that many). getRandoms(n, n + 1) is 1..n shuffled.
        /// </summary>
        public static int[] getRandoms(int iCount, int iMax)
        {
            List<int> listAll = new List<int>();
            for (int i = 1; i < iMax; i++)
            {
                listAll.Add(i);
            }
            int[] arrayAll = getRandomArray(listAll.ToArray());
            int iLen = Mathf.Min(iCount, arrayAll.Length);
            int[] arrayRet = new int[iLen];
            Array.Copy(arrayAll, arrayRet, iLen);
            return arrayRet;
        }

        /// <summary>
        /// The same values in random order, as a new array.
        /// </summary>
        public static int[] getRandomArray(int[] arraySender)
        {
            int[] arrayRet = (int[])arraySender.Clone();
            for (int i = arrayRet.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                int iTemp = arrayRet[i];
                arrayRet[i] = arrayRet[j];
                arrayRet[j] = iTemp;
            }
            return arrayRet;
        }

        /// <summary>
        /// Range of a count for the analytics events, by powers of ten: 0, "1-9", "10-99", ...
        /// </summary>
        public static string Int2NumberStr(int iNumber)
        {
            if (iNumber <= 0)
            {
                return "0";
            }
            long lLow = 1;
            while (iNumber >= lLow * 10)
            {
                lLow *= 10;
            }
            return lLow.ToString() + "-" + (lLow * 10 - 1).ToString();
        }
    }
}
