/*
 * Shows a description tip while this object is pressed. On press down, a copy of objTipItem is
 * placed at awardPosTip and filled with the fixed text for awardType. On release, the tip is
 * destroyed. Opening first removes any earlier tip, so repeated presses do not stack copies.
 */
using UnityEngine;
using MelsaNo;

namespace JalreTia
{
    public class UIPropDetailInfo : MonoBehaviour
    {
        public GameObject objTipItem;
        public Transform awardPosTip;
        /// <summary>
        /// Tip currently shown. It is only set when the copy has a UIRewardItem, so a copy without
        /// one is never tracked for removal.
        /// </summary>
        private GameObject objReward;

        /// <summary>
        /// Set per instance to choose which description this object shows.
        /// </summary>
        public PassLevelAwardType awardType;

        void Start()
        {
            UIEventListener.Get(this.gameObject).onPress = OnBtnPress;
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnBtnPress(GameObject go,bool state)
        {
            if(state)
            {
                OpenAwardTip();
            }
            else
            {
                CloseAwardTip();
            }
        }

        public void OpenAwardTip()
        {
            if (objReward != null)
            {
                // Removes the previous tip before a new one is made.
                GameObject.Destroy(objReward);
                objReward = null;
            }
            GameObject obj = GameObject.Instantiate(objTipItem, this.transform.position, this.transform.rotation) as GameObject;
            obj.transform.parent = awardPosTip;
            // After parenting, scale and local position are reset so the tip sits exactly at
            // awardPosTip at its prefab size.
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            obj.transform.localPosition = Vector3.zero;
            UIRewardItem item = obj.GetComponent<UIRewardItem>();
            if (item != null)
            {
                item.RefreshInfo(GetContextByType(awardType));
                objReward = obj;
            }
        }

        /// <summary>
        /// Maps each award type to a fixed description. The null type and unknown values return
        /// null, which is passed to the label as is.
        /// </summary>
        string GetContextByType(PassLevelAwardType awardtype)
        {
            string strrRet = null;
            switch (awardtype)
            {
                case PassLevelAwardType.PassLevelAward_null:
                    break;
                case PassLevelAwardType.PassLevelAward_gold:
                    {
                        strrRet = "金币奖励可以用于科技升级";
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_health:
                    {
                        strrRet = "体力奖励";
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_science_FMYZ:
                    {
                        strrRet = "结算时每级增加1%的附加分";
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_science_YPJH:
                    {
                        strrRet = "三种效果同时激活时，每次配对获得额外加分";
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_addtime:
                    {
                        strrRet = "演出时间增加十秒";
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_perfectend:
                    {
                        strrRet = "演出结束后将2升级为星";
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_warmplace:
                    {
                        strrRet = "演出开始时会出现六个随机颜色的星星";
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_badman:
                    {
                        strrRet = "演出过程中会随机出现2和星星";
                    }
                    break;
                default:
                    break;
            }
            return strrRet;
        }

        /// <summary>
        /// Runs on release; with no tip open it does nothing.
        /// </summary>
        public void CloseAwardTip()
        {
            if (objReward != null)
            {
                GameObject.Destroy(objReward);
            }
        }
    }
}
