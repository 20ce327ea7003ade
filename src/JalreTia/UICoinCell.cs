/*
 * One row of the diamond shop. RefreshInfo copies a good's name, description, price and icon into
 * the row. BtnClickBuyItem marks this row as the parent's curCell and sends a request to buy one
 * unit. ReceiveServerMsg is reached through the parent when the reply arrives; it reports the
 * outcome to PlayerInfo and, only on success, to purchase, use and SDK spending analytics.
 */
using EvvaRo;
using EvvaRo.Pay;
using UnityEngine;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UICoinCell : MonoBehaviour
    {
        public UILabel lableName;
        public UILabel lableContext;
        public UILabel lablePrice;
        public UISprite spriteGood;

        private GoodBaseInfo baseinfo = null;

        [HideInInspector]
        public UICoin monther;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RefreshInfo(GoodBaseInfo info)
        {
            // A null info leaves the row and the stored baseinfo unchanged.
            if (info != null)
            {
                baseinfo = info;

                if (lableName != null)
                {
                    lableName.text = info.goodName;
                }
                if (lableContext != null)
                {
                    lableContext.text = info.strContext;
                }
                if (lablePrice != null)
                {
                    lablePrice.text = info.fPrice.ToString();
                }

                if (spriteGood != null)
                {
                    spriteGood.spriteName = info.spriteName;
                }
            }
        }

        public void BtnClickBuyItem()
        {
            // Both links must already be set: monther by UICoin and baseinfo by RefreshInfo.
            // Otherwise the tap does nothing.
            if (monther != null && baseinfo != null)
            {
                // Each tap overwrites curCell, so if two rows are tapped before a reply arrives,
                // the reply goes to the row tapped last.
                monther.curCell = this;

                //发送等待请求，以等待回包
                SingletonMono<BCNet.BCGameHttp>.Instance.RequestBuyItem((int)(baseinfo.type), 1);
            }
        }

        public void ReceiveServerMsg(bool bSuccess)
        {
            if (baseinfo != null)
            {
                //通知购买成功
                CxSingleton<PlayerInfo>.Instance.BuyItem(baseinfo, 1, bSuccess);

                if (bSuccess == true)
                {
                    //添加购买统计
                    TDGAItem.OnPurchase(PublicFunction.GameTypeToGameName(baseinfo.type), 1, baseinfo.fPrice);
                    //TD增加使用点
                    TDGAItem.OnUse(PublicFunction.GameTypeToGameName(baseinfo.type), 1);
                    //sdk添加消费统计
                    BridavexAndroidUtils.getInstance().buy(PublicFunction.GameTypeToGameName(baseinfo.type), 1, (int)baseinfo.fPrice);
                }
            }
        }
    }
}
