using System.Collections.Generic;
using EvvaRo;
using MelsaNo;
using UnityEngine;

namespace JalreTia
{
    /// <summary>
    /// Level prepare window (WindowType.LevelPrepare): level goal, props to take, start.
    /// </summary>
    public class UILevelPrepare : MonoBehaviour
    {
        /// <summary>
        /// Passed to OpenNewWindow as its flag, so the values are window flags.
        /// </summary>
        public enum UIFromWhere
        {
            UILevelMap = Window.Modal,
        }

        public UILabel lable_level;
        public UILabel lable_passcontent;

        public GameObject objPropItem;
        public GameObject objPropFather;
        public float fPropItemDis = 120.0f;

        /// <summary>
        /// Stamina one start costs.
        /// </summary>
        public int iCostHealth = 5;

        void Start()
        {
            // A new window starts with no prop chosen, as its cells show.
            CxSingleton<BattleMgr>.Instance.CleanAllPropUsed();
            RefreshLevelInfo();
            RefreshProps();
            // Delayed so the cells have started (and listen to prop changes) before a guide step
            // hands out a prop or points at one.
            Invoke("CheckIfNeedGuide", 0.1f);
        }

        void Update()
        {

        }

        private void CheckIfNeedGuide()
        {
            SingletonMono<PlayerGuide>.Instance.OnUIViewLoadEnd(WindowType.LevelPrepare);
            SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(GuidBtnType.BtnWantToFight, CxSingleton<BattleMgr>.Instance.iCurChaLevel);
        }

        private void RefreshLevelInfo()
        {
            int iCurLevel = CxSingleton<BattleMgr>.Instance.iCurChaLevel;
            // Levels up to 100 show the 1-based level number; the rank level 9999 shows the weekly
            // contest title.
            if (lable_level != null)
            {
                if (iCurLevel <= 100)
                {
                    lable_level.text = "关卡 " + (iCurLevel + 1).ToString();
                }
                else
                {
                    lable_level.text = "周竞赛";
                }
            }

            if (lable_passcontent != null && CxSingleton<BattleMgr>.Instance.levelconfig != null)
            {
                lable_passcontent.text = CxSingleton<BattleMgr>.Instance.levelconfig.strPassContent;
            }
        }

        private void RefreshProps()
        {
            List<GoodBaseInfo> listProps = SingletonMono<StaticMallMgr>.Instance.GetGameProps();

            if (listProps != null && objPropItem != null && objPropFather != null)
            {
                for (int i = 0; i < listProps.Count; i++)
                {
                    GameObject obj = NGUITools.AddChild(objPropFather, objPropItem);
                    obj.transform.localPosition = new Vector3(i * fPropItemDis, 0.0f, 0.0f);

                    UIGamePropItemCtrl cell = obj.GetComponent<UIGamePropItemCtrl>();
                    if (cell != null)
                    {
                        cell.SetGoodBaseInfo(listProps[i]);
                        cell.SetPlayerHave(CxSingleton<PlayerInfo>.Instance.GetPropNoByType(listProps[i].type));
                        // Zero (locked) until the map opens the level that frees the prop.
                        cell.SetPlayerLocked(CxSingleton<PlayerInfo>.Instance.GetPropLockInfoByType(listProps[i].type));
                        cell.RefreshInfo();
                    }
                }
            }
        }

        /// <summary>
        /// The prop cell of that type, for the guide's arrow; null when the window has none.
        /// </summary>
        public Transform GetNeedGuideObjByType(EGamePropType type)
        {
            UIGamePropItemCtrl[] cells = GetComponentsInChildren<UIGamePropItemCtrl>();
            for (int i = 0; i < cells.Length; i++)
            {
                GoodBaseInfo info = cells[i].GetGoodBaseInfo();
                if (info != null && info.type == type)
                {
                    return cells[i].transform;
                }
            }
            return null;
        }

        #region UI interface
        public void BtnClickStartPlay()
        {
            PlayerInfo player = CxSingleton<PlayerInfo>.Instance;
            // Too little stamina opens the stamina shop instead of the fight.
            if (player.GetPlayerHealth() < iCostHealth)
            {
                OpenHealthBuy();
                return;
            }

            SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(GuidBtnType.BtnStartPlay);

            // At full stamina AddPlayerHealth changes nothing, and the refill clock starts now.
            if (player.beFullHealth())
            {
                player.FightLevelByFullStatue(-iCostHealth);
            }
            else
            {
                player.AddPlayerHealth(-iCostHealth, false);
            }

            CxSingleton<GameSceneMgr>.Instance.LoadScreen(ESceneType.ESceneType_Fight);
        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.LevelPrepare);
        }
        #endregion

        private void OpenHealthBuy()
        {
            Window w = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.BuyPropLife, Window.Modal);
            w.style = WindowActionStyle.None;
            UIBuyLife buylife = w.gameObject.GetComponent<UIBuyLife>();
            if (buylife != null)
            {
                buylife.RefreshInfo(SingletonMono<StaticMallMgr>.Instance.GetHealthProp());
            }
            w.Open();
        }
    }
}
