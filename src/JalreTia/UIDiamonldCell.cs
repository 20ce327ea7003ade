/*
 * One diamond-pack row. RefreshInfo fills in the name, the price and the icon. It chooses between
 * two descriptions depending on whether the pack's bit in PlayerInfo.ModuleRegFlag is clear.
 * BtnClickBuyItem maps the pack type to a two-digit pay-point string and passes it to the
 * AYXduandai component on the object tagged MainCamera.
 */
using EvvaRo;
using EvvaRo.Pay;
using UnityEngine;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UIDiamonldCell : MonoBehaviour
    {
        public UILabel lableName;
        public UILabel lableContext;
        public UILabel lablePrice;
        public UISprite spriteGood;

        private GoodBaseInfo baseinfo = null;

        /// <summary>
        /// baseinfo is null until RefreshInfo(info) has run with a non-null good.
        /// </summary>
        public MelsaNo.EGamePropType GetGoodType()
        {
            return baseinfo.type;
        }

        // Use this for initialization
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Re-renders from the stored good, so the description can follow a change in
        /// ModuleRegFlag; does nothing before the first RefreshInfo(info).
        /// </summary>
        public void RefreshInfo()
        {
            if (baseinfo != null)
            {
                RefreshInfo(baseinfo);
            }
        }

        public void RefreshInfo(GoodBaseInfo info)
        {
            if (info != null)
            {
                baseinfo = info;

                if (lableName != null)
                {
                    lableName.text = info.goodName;
                }
                if (lableContext != null)
                {
                     // strContext is used while the first-charge offer applies, strContext2
                     // afterwards.
                     if (IfFirstCharge(info))
                     {
                        lableContext.text = info.strContext;
                     }
                     else
                     {
                        lableContext.text = info.strContext2;
                     }
                }
                if (lablePrice != null)
                {
                    // The price gets a yuan sign and ".00" appended, e.g. a price of 6 shows as
                    // "￥6.00".
                    lablePrice.text = "￥" + info.fPrice.ToString() + ".00";
                }

                if (spriteGood != null)
                {
                    spriteGood.spriteName = info.spriteName;
                }
            }
        }

        /// <summary>
        /// Diamond packs 1 to 4 use bits 1 to 4 of ModuleRegFlag, and the result is true when that
        /// bit is clear. Example: with a flag of 5 (binary 101), pack 2 reads bit 2 = 0 and returns
        /// true, while pack 3 reads bit 3 = 1 and returns false. Prop_null and other types keep
        /// bres true and so return false.
        /// </summary>
        private bool IfFirstCharge(GoodBaseInfo info)
        {
            bool bres = true;
            if (info!=null)
            {
                switch (info.type)
                {
                    case MelsaNo.EGamePropType.Prop_null:
                        break;
                    case MelsaNo.EGamePropType.Prop_diamond_1:
                        bres =  IsOne(CxSingleton<PlayerInfo>.Instance.ModuleRegFlag,1);
                        break;
                    case MelsaNo.EGamePropType.Prop_diamond_2:
                        bres =  IsOne(CxSingleton<PlayerInfo>.Instance.ModuleRegFlag,2);
                        break;
                    case MelsaNo.EGamePropType.Prop_diamond_3:
                        bres =  IsOne(CxSingleton<PlayerInfo>.Instance.ModuleRegFlag,3);
                        break;
                    case MelsaNo.EGamePropType.Prop_diamond_4:
                        bres =  IsOne(CxSingleton<PlayerInfo>.Instance.ModuleRegFlag,4);
                        break;
                    default:
                        break;
                }
            }
            return !bres;
        }

        /// <summary>
        /// pos counts from 1: shift right by pos - 1, then test the lowest bit. Example: b = 5, pos
        /// = 3 gives 5 &gt;&gt; 2 = 1, so the result is true.
        /// </summary>
        private bool IsOne(uint b, int pos)
        {
           return ((b >> (pos - 1) & 1) == 1);
        }

        public void BtnClickBuyItem()
        {
            // "00" stays for Prop_null and for any type not listed.
            string strPoint = "00";
            // Reads baseinfo.type directly, so RefreshInfo(info) must have run first.
            switch (baseinfo.type)
            {
                case MelsaNo.EGamePropType.Prop_null:
                    break;
                case MelsaNo.EGamePropType.Prop_diamond_1:
                    strPoint = "01";
                    break;
                case MelsaNo.EGamePropType.Prop_diamond_2:
                    strPoint = "02";
                    break;
                case MelsaNo.EGamePropType.Prop_diamond_3:
                    strPoint = "03";
                    break;
                case MelsaNo.EGamePropType.Prop_diamond_4:
                    strPoint = "04";
                    break;
                default:
                    break;
            }

            GetCKYFPay(strPoint);
        }

        /// <summary>
        /// If no object is tagged MainCamera, or it has no AYXduandai component, nothing is sent.
        /// </summary>
        private void GetCKYFPay(string strPayPoint)
        {
            //寻找脚本
            GameObject gm = GameObject.FindWithTag("MainCamera");
            if (gm != null)
            {
                AYXduandai pay = gm.GetComponent<AYXduandai>();
                if (pay != null)
                {
                    pay.SendPayMsg(strPayPoint);
                }
            }
        }
    }
}
