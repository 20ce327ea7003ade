using EvvaRo;
using MelsaNo;
using UnityEngine;

namespace JalreTia
{
    /// <summary>
    /// Level award window (WindowType.UIPassLevelAward). Its UIPassLevelRewardItem slots hand
    /// each award back here: props and science at once (DealAwardDirects), gold and stamina
    /// when their icons have flown to the top bar (DealAwards).
    /// </summary>
    public class UIPassLevelReward : MonoBehaviour
    {
        public Transform pos_end_gold;
        public Transform pos_end_tili;
        public GameObject objAwardFather;

        public void OpenAwardTip(int iIndex)
        {
        }

        public void CloseAwardTip()
        {
        }

        public void DealAwardDirects(PassLevelRewardItemInfo info)
        {
            if (info == null)
            {
                return;
            }
            switch (info.awardType)
            {
                case PassLevelAwardType.PassLevelAward_science_FMYZ:
                    for (int i = 0; i < info.sciencenumber; i++)
                    {
                        SingletonMono<StaticScience>.Instance.UpgradeScience(EScienceType.Science_50PerGot, false);
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_science_YPJH:
                    for (int i = 0; i < info.sciencenumber; i++)
                    {
                        SingletonMono<StaticScience>.Instance.UpgradeScience(EScienceType.Science_ThreeOpend, false);
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_addtime:
                    CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_addtime, info.propnumber);
                    break;
                case PassLevelAwardType.PassLevelAward_perfectend:
                    CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_perfectend, info.propnumber);
                    break;
                case PassLevelAwardType.PassLevelAward_warmplace:
                    CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_warmplace, info.propnumber);
                    break;
                case PassLevelAwardType.PassLevelAward_badman:
                    CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_badman, info.propnumber);
                    break;
                default:
                    break;
            }
        }

        public void DealAwards(PassLevelRewardItemInfo info)
        {
            if (info == null)
            {
                return;
            }
            switch (info.awardType)
            {
                case PassLevelAwardType.PassLevelAward_gold:
                    CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(info.goldnumber);
                    break;
                case PassLevelAwardType.PassLevelAward_health:
                    CxSingleton<PlayerInfo>.Instance.AddPlayerHealth(info.healthnumber, false);
                    break;
                default:
                    break;
            }
        }
    }
}
