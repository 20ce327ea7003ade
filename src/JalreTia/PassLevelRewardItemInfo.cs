using MelsaNo;

namespace JalreTia
{
    /// <summary>
    /// One award of a passed level, built by BattleAwardMgr; only the number of its type is set.
    /// </summary>
    public class PassLevelRewardItemInfo
    {
        public PassLevelAwardType awardType = PassLevelAwardType.PassLevelAward_null;
        public int goldnumber = 0;
        public int healthnumber = 0;
        public int propnumber = 0;
        public int sciencenumber = 0;
    }
}
