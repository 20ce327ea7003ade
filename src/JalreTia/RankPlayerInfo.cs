/*
 * Fills one ranked player's detail panel from a RankViewCellInfo. RefreshInfo copies the entry's
 * prebuilt strings into whichever labels are assigned and picks a head sprite from its head type.
 * The close button passes the RankPlayerInfo window type to the WindowManager singleton, which
 * does the actual closing.
 */
using UnityEngine;
using EvvaRo;

namespace JalreTia
{
    /// <summary>
    /// 排行榜玩家信息
    /// </summary>
    public class RankPlayerInfo : MonoBehaviour
    {
        /// <summary>
        /// 玩家信息
        /// </summary>
        RankViewCellInfo cellinfo;
        /// <summary>
        /// Every label and the head sprite may be left unassigned. RefreshInfo skips a null one, so
        /// a layout can show only some of the fields.
        /// </summary>
        public UILabel labelName;//玩家名字
        public UISprite spriteHead;//玩家头像
        public UILabel labeldiamond_cup;
        public UILabel labelplatina_cup;
        public UILabel labelgold_cup;
        public UILabel labelsilver_cup;
        public UILabel labelcopper_cup;
        public UILabel labelwood_cup;
        public UILabel labelWeekMaxScore;
        public UILabel labelAllMaxScore;
        /// <summary>
        /// 刷新信息
        /// </summary>
        /// <param name="cellInfoSender"></param>
        public void RefreshInfo(RankViewCellInfo cellInfoSender)
        {
            // The argument must not be null once any widget is assigned, since every field below
            // is read through it.
            cellinfo = cellInfoSender;
            if (labelName != null)
            {
                labelName.text = cellinfo.strName;
            }
            if (labelAllMaxScore != null)
            {
                labelAllMaxScore.text = cellinfo.strMaxScoreAll;
            }
            if (labelWeekMaxScore != null)
            {
                labelWeekMaxScore.text = cellinfo.strMaxScoreWeek;
            }
            if (labeldiamond_cup != null)
            {
                labeldiamond_cup.text = cellinfo.strdiamond_cup;
            }
            if (labelplatina_cup != null)
            {
                labelplatina_cup.text = cellinfo.strplatina_cup;
            }
            if (labelgold_cup != null)
            {
                labelgold_cup.text = cellinfo.strgold_cup;
            }
            if (labelsilver_cup != null)
            {
                labelsilver_cup.text = cellinfo.strsilver_cup;
            }
            if (labelcopper_cup != null)
            {
                labelcopper_cup.text = cellinfo.strcopper_cup;
            }
            if (labelwood_cup != null)
            {
                labelwood_cup.text = cellinfo.strwood_cup;
            }
            if (spriteHead != null)
            {
                // Only the three listed head types have a sprite. Any other value sets spriteName
                // to an empty string, replacing the head from a previous entry.
                switch (cellinfo.headType)
                {
                    case MelsaNo.EHeadType.EHeadType_ciwei:
                        spriteHead.spriteName = "Scene_Ciwei";
                        break;
                    case MelsaNo.EHeadType.EHeadType_lu:
                        spriteHead.spriteName = "Scene_Lu";
                        break;
                    case MelsaNo.EHeadType.EHeadType_tuzi:
                        spriteHead.spriteName = "Scene_Tuzi";
                        break;
                    default:
                        spriteHead.spriteName = string.Empty;
                        break;
                }
            }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void BtnClickCloseMyself()
        {
            // Closing goes by window type rather than by this object, so it acts on whatever
            // window is registered as RankPlayerInfo.
            WindowManager.Instance.CloseWindow(WindowType.RankPlayerInfo);
        }
    }
}
