/*
 * Shows one level-pass reward slot. RefreshInfo stores a PassLevelRewardItemInfo and picks the
 * icon and count text by award type. The three-argument overload also links the slot to its
 * UIPassLevelReward parent and hands the reward over at once through DealAwardDirects. Pressing
 * the slot asks the parent to show or hide the tip for this slot's index. DoMoveAction later
 * clears the slot. For gold or health it also flies cloned icons to the parent's target positions,
 * pulses the top bar when they land, and calls DealAwards after half a second.
 */
using UnityEngine;
using System.Collections;
using MelsaNo;
using EvvaRo;

namespace JalreTia
{
    public class UIPassLevelRewardItem : MonoBehaviour
    {
        /// <summary>
        /// Seconds each cloned icon takes to move and shrink. It is also the delay before the
        /// matching top-bar pulse, so the pulse fires as the icon arrives.
        /// </summary>
        private const float fTime = 0.7f;
        /// <summary>
        /// Reward data for this slot, kept from the last non-null RefreshInfo. DoMoveAction and
        /// both DealAward paths read it again.
        /// </summary>
        private PassLevelRewardItemInfo iteminfo;       
        /// <summary>
        /// Parent list. When it is null, presses, movement and reward hand-off all do nothing.
        /// </summary>
        public UIPassLevelReward monther;
        /// <summary>
        /// Position of this slot in the parent, passed back to OpenAwardTip so the parent knows
        /// which tip to show.
        /// </summary>
        int iIndex;
        public UISprite spriteGood;
        public UILabel lableValue;
        public UISprite spriteBg;
        public UISprite spriteParticle;

        /// <summary>
        /// Top bar component, found on the first pulse and reused after that.
        /// </summary>
        UITopFrame topframe;
        // Use this for initialization
        void Start()
        {
            // The tip is tied to holding the press: onPress gives true on press down, which opens
            // it, and false on release, which closes it.
            UIEventListener.Get(this.gameObject).onPress = OnBtnPress;
        }
        void OnBtnPress(GameObject go, bool state)
        {
            if (monther != null)
            {
                if (state)
                {
                    monther.OpenAwardTip(iIndex);
                }
                else
                {
                    monther.CloseAwardTip();
                }
            }
        }
        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Ignores null, so the slot keeps its previous reward and display in that case.
        /// </summary>
        public void RefreshInfo(PassLevelRewardItemInfo infosender)
        {
            if (infosender != null)
            {
                iteminfo = infosender;
                RefreshAwardItemInfo();
            }
        }

        /// <summary>
        /// Order matters here. The display is refreshed first, then the parent and index are set,
        /// and only then is the reward passed to the parent, which needs monther to be set. With a
        /// null infosender, DealAwardDirects receives whatever iteminfo was stored before.
        /// </summary>
        public void RefreshInfo(PassLevelRewardItemInfo infosender, UIPassLevelReward monther , int iIndex)
        {
            RefreshInfo(infosender);
            this.monther = monther;
            this.iIndex = iIndex;

            DealAwardDirect();
        }

        /// <summary>
        /// Does nothing unless the info, icon and label are all set. The count text is "x" plus the
        /// field for the type, so goldnumber 50 shows x50. The two science types show the next
        /// level instead, so scienceCurLevel 2 shows Lv3.
        /// </summary>
        public void RefreshAwardItemInfo()
        {
            if (iteminfo != null && spriteGood != null && lableValue != null)
            {
                switch(iteminfo.awardType)
                {
                    // Null and unknown types both blank the icon and the text.
                    case PassLevelAwardType.PassLevelAward_null:
                        {
                            spriteGood.spriteName = string.Empty;
                            lableValue.text = string.Empty;
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_gold:
                        {
                            spriteGood.spriteName = "UI_Icon_Gold";
                            lableValue.text = "x" + iteminfo.goldnumber;
                            // Only the gold case hides the particle sprite; the other types leave
                            // it as it was.
                            if (spriteParticle != null)
                            {
                                NGUITools.SetActive(spriteParticle.gameObject, false);
                            }
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_health:
                        {
                            spriteGood.spriteName = "UI_Icon_Life";
                            lableValue.text = "x" + iteminfo.healthnumber;
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_science_FMYZ:
                        {
                            spriteGood.spriteName = "UI_Science_5";
                            lableValue.text = string.Format("风靡宇宙Lv{0}", (int)SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_50PerGot).scienceCurLevel + 1);
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_science_YPJH:
                        {
                            spriteGood.spriteName = "UI_Science_4";
                            lableValue.text = string.Format("一拍即合Lv{0}", (int)SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_ThreeOpend).scienceCurLevel + 1);
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_addtime:
                        {
                            spriteGood.spriteName = "UI_icon_an";
                            lableValue.text = "x" + iteminfo.propnumber;
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_perfectend:
                        {
                            spriteGood.spriteName = "UI_icon_wan";
                            lableValue.text = "x" + iteminfo.propnumber;
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_warmplace:
                        {
                            spriteGood.spriteName = "UI_icon_nuan";
                            lableValue.text = "x" + iteminfo.propnumber;
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_badman:
                        {
                            spriteGood.spriteName = "UI_icon_nao";
                            lableValue.text = "x" + iteminfo.propnumber;
                        }
                        break;
                    default:
                        {
                            spriteGood.spriteName = string.Empty;
                            lableValue.text = string.Empty;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Needs iteminfo to be set, since its award type is read once monther is present. Every
        /// type goes through MovePrepare. Only gold and health, with a target position and icon
        /// present, animate and deliver the reward. DealAward runs after 0.5 s, before the 0.7 s
        /// flight ends.
        /// </summary>
        public void DoMoveAction()
        {
            if (monther != null)
            {
                MovePrepare();
                switch (iteminfo.awardType)
                {
                    case PassLevelAwardType.PassLevelAward_null:
                        break;
                    case PassLevelAwardType.PassLevelAward_gold:
                        {
                            if (monther.pos_end_gold != null && spriteGood != null)
                            {
                                // Started by name so the loop can wait between clones across
                                // frames.
                                StartCoroutine("CloneAndMoveGold");
                                Invoke("DealAward", 0.5f); 
                            }
                        }
                        break;
                    case PassLevelAwardType.PassLevelAward_health:
                        {
                            if (monther.pos_end_tili != null && spriteGood != null)
                            {
                                CloneAndMoveHealth();
                                Invoke("DealAward", 0.5f); 
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Spawns three clones of the icon under the parent's objAwardFather. Each moves to
        /// pos_end_gold and shrinks to 0.3 scale over fTime. fDelay grows by i*0.1 per pass, giving
        /// 0, then 0.1, then 0.3. With the 0.1 s wait between clones, the pulses fire about 0.7,
        /// 0.9 and 1.2 s after the coroutine starts.
        /// </summary>
        public IEnumerator CloneAndMoveGold()
        {
            if (spriteGood.gameObject != null)
            {
                float fDelay = 0;
                for (int i = 0; i < 3; i++)
                {
                    GameObject objDes = GameObject.Instantiate(spriteGood.gameObject, spriteGood.gameObject.transform.position, spriteGood.gameObject.transform.rotation) as GameObject;
                    objDes.transform.parent = monther.objAwardFather.transform;
                    // Scale is reset after parenting because setting transform.parent keeps world
                    // scale. This way the clone starts at full local size under the new parent.
                    objDes.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    // The clone must be switched on. MovePrepare has already hidden the source
                    // icon, and the copy inherits that inactive state.
                    NGUITools.SetActive(objDes, true);
                    iTween.MoveTo(objDes, monther.pos_end_gold.position, fTime);
                    iTween.ScaleTo(objDes, new Vector3(0.3f, 0.3f, 0.3f), fTime);
                    fDelay += i * 0.1f;
                    Invoke("ShackAward_gold", fTime + fDelay);
                    SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_coinsfly);
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        /// <summary>
        /// Single-clone version of the gold flight, moving toward pos_end_tili, with one pulse
        /// after fTime and no sound.
        /// </summary>
        public void CloneAndMoveHealth()
        {
            if (spriteGood.gameObject != null)
            {
                GameObject objDes = GameObject.Instantiate(spriteGood.gameObject, spriteGood.gameObject.transform.position, spriteGood.gameObject.transform.rotation) as GameObject;
                objDes.transform.parent = monther.objAwardFather.transform;
                objDes.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                NGUITools.SetActive(objDes, true);
                iTween.MoveTo(objDes, monther.pos_end_tili.position, fTime);
                iTween.ScaleTo(objDes, new Vector3(0.3f, 0.3f, 0.3f), fTime);
                Invoke("ShackAward_health", fTime);
               
            }
        }

        /// <summary>
        /// Pulses the top bar's health display. The lookup runs only while topframe is still unset.
        /// </summary>
        void ShackAward_health()
        {
            if (topframe == null)
            {
                FindLevelshowtop();
            }
            topframe.ChgScaleHealth();
        }

        /// <summary>
        /// Called once per gold clone, so the gold display pulses and the coin sound plays three
        /// times.
        /// </summary>
        void ShackAward_gold()
        {
            if (topframe == null)
            {
                FindLevelshowtop();
            }
            topframe.ChgScaleGold();
            SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_getcoin);
        }
        /// <summary>
        /// Reads the UITopFrame from the LevelShow_top window. If that window is not open, topframe
        /// stays null and is looked up again on the next pulse.
        /// </summary>
        void FindLevelshowtop()
        {
            Window window = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelShow_top);
            if (window != null)
            {
                topframe = window.gameObject.GetComponent<UITopFrame>();
                if (topframe == null)
                {
                    Debug.LogWarning("UITopFrame can't find!");
                }
            }        
        }

        /// <summary>
        /// Immediate reward hand-off, run from the three-argument RefreshInfo.
        /// </summary>
        void DealAwardDirect()
        {
            if (monther != null)
            {
                monther.DealAwardDirects(iteminfo);
            }        
        }
        /// <summary>
        /// Delayed hand-off run by Invoke from DoMoveAction. It calls DealAwards rather than
        /// DealAwardDirects.
        /// </summary>
        void DealAward()
        {
            if (monther != null)
            {
                monther.DealAwards(iteminfo);
            }
        }
        /// <summary>
        /// Hides the slot's own visuals so only the flying clones are seen. The background is
        /// blanked by clearing its sprite name, while the icon and particle are deactivated.
        /// </summary>
        void MovePrepare()
        {
            if (spriteBg != null)
            {
                spriteBg.spriteName = string.Empty;                
            }
            if (lableValue != null)
            {
                lableValue.text = string.Empty;
            }
            if (spriteGood != null)
            {
                NGUITools.SetActive(spriteGood.gameObject, false);
            }
            if (spriteParticle != null)
            {
                NGUITools.SetActive(spriteParticle.gameObject, false);
            }
        }
    }

}
