/*
 * Shows one guide step in the guide window: it reads the step's display settings from a JSON text
 * asset, sets the text, button, panel position and arrow, and highlights target UI by cloning the
 * target into the window at the target's spot with a light behind it. PlayerGuide calls
 * RefreshAllInfo to show a step, and step conditions get this component through OnOpenGuideWindow
 * to call the ArrowFollow and highlight methods. Those methods move objArrow onto the target and
 * parent the clone beside it, so they rely on the step having an arrow. Every clone is kept in
 * objCopyList and destroyed on step completion or when this object is destroyed.
 */
using UnityEngine;
using BCConfig;
using System.Collections.Generic;
using System;
using LitJson;

namespace JalreTia
{
    public class UIGuide : MonoBehaviour
    {
        #region UIPerfabs

        //显示文字的Label
        public UILabel labelGuidText;


        //点击的按钮
        public UIButton buttonShow;

        //按钮上的文字
        //UIButton真不灵光啊，增加这个东西解决有时候无法显示问题
        public BoxCollider boxcollider;
        public UILabel labelButton;

        //最外层的自己
        public GameObject objGuideMain;

        //箭头(上下左右 四个方向)
        public GameObject uiprefabsGameObject_arrow_up;
        public GameObject uiprefabsGameObject_arrow_down;
        public GameObject uiprefabsGameObject_arrow_left;
        public GameObject uiprefabsGameObject_arrow_right;

        /// <summary>
        /// Highlight placed at each cloned target; hidden again when this object is destroyed.
        /// </summary>
        public GameObject gameobjUIGuideLight;
        #endregion

        /// <summary>
        /// Hidden alone when a step closes without bDirect, while the window object stays active.
        /// </summary>
        public GameObject objMain;

        //当前的箭头方向对象
        //用于设置箭头移动
        private GameObject objArrow;

        //当前按钮上显示的配置数据
        private GuideData_ShowData gudieShowData;

        //指引界面拷贝出来的临时对象的列表
        private List<GameObject> objCopyList = new List<GameObject>();

        // Use this for initialization
        void Start()
        {
        }
        #region 刷新显示

        // Update is called once per frame
        void Update()
        {
        }

        void ShowMain(bool bShow)
        {
            // Activates objMain and the window object together, and only when objGuideMain is
            // assigned.
            if (objGuideMain != null)
            {
                NGUITools.SetActive(objMain, bShow);
                NGUITools.SetActive(this.gameObject, bShow);
            }
        }

        //关闭当前指引界面
        public void CloseCurGuide(bool bDirect)
        {
            if (objMain != null)
            {
                // True deactivates the whole window object; false hides just objMain and leaves
                // the window active.
                if (bDirect)
                {
                    NGUITools.SetActive(this.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(objMain, false);
                }
            }
        }

        //按照当前的Json刷新整体指引
        public void RefreshAllInfo(GuideData_StepInfo info)
        {   
            // The window is shown before the JSON is read, so it appears even when the step has no
            // display data.
            ShowMain(true);
            // Display data is looked up by step name, so a step named Step1 reads the text asset
            // at "Data/Json/Step1".
            TextAsset jsontext = Resources.Load("Data/Json/" + info.name) as TextAsset;
            if (jsontext == null)
            {
                // Returning here also skips OnOpenGuideWindow, so no step condition hears that the
                // window opened.
                return;
            }
            gudieShowData = JsonMapper.ToObject<GuideData_ShowData>(jsontext.text);
            if (gudieShowData != null)
            {
                // A step with no text hides the label and button and disables this component.
                // A later step with text shows the label again.
                if (gudieShowData.showText != string.Empty)
                {
                    RefreshGuideText();
                    RefreshGuideMain();
                    RefreshGuideButton();
                }
                else
                {
                    ShowGuideByNonetxet();
                }
                // The arrow is rebuilt for both layouts, text or no text.
                RefreshGuideArrow();
            }

            // Sent after the layout and arrow exist, so condition handlers can move the arrow onto
            // their targets and clone them.
            JalreTia.PlayerGuide.Instance.OnOpenGuideWindow();
        }

        void RefreshGuideArrow()
        {
            if (objArrow != null)
            {
                // Each refresh removes the previous step's arrow before any new one is made.
                Destroy(objArrow);
            }


            if (gudieShowData.showArrow)
            {
                //上方向为默认
                GameObject prefabsArrow = uiprefabsGameObject_arrow_up;
                // Only "down", "left" and "right" change the choice; any other value, or none,
                // keeps the up arrow.
                if (gudieShowData.arrowtype != null)
                {
                    if (gudieShowData.arrowtype == "down")
                    {
                        prefabsArrow = uiprefabsGameObject_arrow_down;
                    }
                    else if (gudieShowData.arrowtype =="left")
                    {
                        prefabsArrow = uiprefabsGameObject_arrow_left;
                    }
                    else if (gudieShowData.arrowtype == "right")
                    {
                        prefabsArrow = uiprefabsGameObject_arrow_right;
                    }
                }
                // With the chosen prefab unassigned, no new arrow is made.
                if (prefabsArrow == null)
                {
                    return;
                }

                GameObject objnew = Instantiate(prefabsArrow);
                // Setting parent keeps the world position, so local position, rotation and scale
                // are reset right after.
                objnew.transform.parent = this.gameObject.transform;

                objArrow = objnew;
                //设置相对位置
                objnew.transform.localPosition = new Vector3((float)gudieShowData.ArrowPos_x, (float)gudieShowData.ArrowPos_y);
                objnew.transform.localRotation = Quaternion.identity;
                objnew.transform.localScale = Vector3.one;
            }


        }

        void ShowGuideByNonetxet()
        {
            if (labelGuidText != null)
            {

                labelGuidText.gameObject.SetActive(false);
            }

            if (boxcollider != null)
            {
                boxcollider.enabled = false;
            }

            if (buttonShow != null)
            {
                buttonShow.gameObject.SetActive(false);
            }


            // Disabling the component stops only its Unity callbacks; the public methods still run
            // when called.
            this.enabled = false;
        }

        //刷新当前显示文字
        void RefreshGuideText()
        {
            if (labelGuidText != null)
            {
                labelGuidText.gameObject.SetActive(true);
                labelGuidText.text = gudieShowData.showText;
            }
        }

        //刷新背景显示
        void RefreshGuideMain()
        {
            if (objGuideMain != null)
            {
                // The text panel sits 330 units below the centre by default and 330 above when
                // panelShowUp is set.
                if (!gudieShowData.panelShowUp)
                {
                    objGuideMain.transform.localPosition = new Vector3(0,-330f,0);
                }
                else
                {
                    objGuideMain.transform.localPosition = new Vector3(0, 330f, 0);
                }
            }
        }

        //刷新按钮显示
        void RefreshGuideButton()
        {
            // The collider is enabled and disabled together with the button.
            if (gudieShowData.showbutton)
            {
                buttonShow.gameObject.SetActive(true);
                if (boxcollider != null)
                {
                    boxcollider.enabled = true;
                }
            }
            else
            {
                buttonShow.gameObject.SetActive(false);
                if (boxcollider != null)
                {
                    boxcollider.enabled = false;
                }
            }
        }


        /// <summary>
        /// 按钮被点击
        /// </summary>


        public void ClickButton()
        {
            // Routes the click to the current step's condition, or to the waiting steps when none
            // is current.
            JalreTia.PlayerGuide.Instance.OnClickButton();
        }

        #endregion




        /// <summary>
        /// 关闭自己
        /// </summary>
        public void CloseUI()
        {
            //自己关自己
            EvvaRo.CxSingleton<EvvaRo.WindowManager>.Instance.CloseWindow(EvvaRo.WindowType.UIGudeMain);
        }

        public void CloseUI(bool bDelete)
        {
            // False leaves the window open.
            if (bDelete)
            {
                CloseUI();
            }
            else
            {
            }
        }

        void Awake()
        {
        }

        void OnDestroy()
        {
            // Hides the light and destroys every clone so none outlive the window.
            CleanAssests();
        }
        public void SetHightLightByTag(string strBtnTag)
        {
            // Highlights with a clone only; unlike the ArrowFollow methods it does not show the
            // light.
            GameObject objFind = GameObject.FindGameObjectWithTag(strBtnTag);

            if (objFind != null)
            {
                Vector3 vec3 = SetArrowPosition(objFind.transform);
                CloneObjOnly(objFind, vec3);
            }
        }
        public void ArrowFollowButton(string strBtnTag, bool bSrcTwnReStart,bool bShowArrowAndLight)
        {
            GameObject objFind = GameObject.FindGameObjectWithTag(strBtnTag);
            if (objFind != null)
            {
                if (objArrow != null)
                {
                    // Both the arrow and the light must exist for this overload to do anything.
                    if (gameobjUIGuideLight != null)
                    {
                        //获取被操作对象的坐标相对自己父节点的相对坐标
                        Vector3 vec3 = SetArrowPosition(objFind.transform);

                        //重新Play一下Tweener
                        if (bSrcTwnReStart)
                        {
                            // Tweens are reset before cloning, so the clone starts from their
                            // first frame.
                            ResetTweenerToBegin(objFind);
                        }

                        //拷贝原始对象 放到Arrow的下方
                        CloneGameObject(objFind, vec3);

                        // Hiding comes after cloning, so the clone is placed even when arrow and
                        // light are not shown.
                        if (!bShowArrowAndLight)
                        {
                            NGUITools.SetActive(objArrow, false);
                            NGUITools.SetActive(gameobjUIGuideLight, false);
                        }

                        // For this tag the original is hidden so only the clone shows in its
                        // place.
                        if (strBtnTag == "ObjStartBattle")
                        {
                            NGUITools.SetActive(objFind, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 箭头自动跟随当前的物件
        /// 基于一定规则
        /// </summary>


        public void ArrowFollowButton(string objTag)
        {
            //找到当前的拷贝对象
            GameObject objFind = GameObject.FindGameObjectWithTag(objTag);
            if (objFind != null)
            {
                if (objArrow != null)
                {
                    //获取被操作对象的坐标相对自己父节点的相对坐标
                    Vector3 vec3 = SetArrowPosition(objFind.transform);

                    //拷贝原始对象 放到Arrow的下方
                    CloneGameObject(objFind, vec3);

                }
            }
        }

        /// <summary>
        /// Same as ArrowFollowButtonRank except the original target stays visible.
        /// </summary>
        public void ArrowFollowButtonScience(string objTag)
        {
            //找到当前的拷贝对象
            GameObject objFind = GameObject.FindGameObjectWithTag(objTag);
            if (objFind != null)
            {
                if (objArrow != null)
                {
                    //获取被操作对象的坐标相对自己父节点的相对坐标
                    Vector3 vec3 = SetArrowPosition(objFind.transform);

                    //拷贝原始对象 放到Arrow的下方
                    CloneObjRank(objFind, vec3);
                }
            }

        }

        public void ArrowFollowButtonRank(string objTag)
        {
            //找到当前的拷贝对象
            GameObject objFind = GameObject.FindGameObjectWithTag(objTag);
            if (objFind != null)
            {
                if (objArrow != null)
                {
                    //获取被操作对象的坐标相对自己父节点的相对坐标
                    Vector3 vec3 = SetArrowPosition(objFind.transform);

                    //拷贝原始对象 放到Arrow的下方
                    CloneObjRank(objFind, vec3);

                    // The original is hidden so only the clone is seen at its place.
                    NGUITools.SetActive(objFind,false);
                }
            }

        }


        public void ArrowFollowButtonChaLevel(Transform tranLevelItem)
        {
            if (tranLevelItem != null)
            {
                //获取被操作对象的坐标相对自己父节点的相对坐标
                Vector3 vec3 = SetArrowPosition(tranLevelItem);

                //拷贝原始对象 放到Arrow的下方
                List<GameObject> copyList = ClnSreObjAndRetDes(tranLevelItem.gameObject, vec3);

                //设置模拟物品单元格显示
                if (copyList != null && copyList[copyList.Count - 1] != null)
                {
                    // The clone is the last entry of objCopyList, which ClnSreObjAndRetDes
                    // returns; its LevelCellControl gets the original's infocell so it shows the
                    // same level.
                    LevelCellControl levelCellCtrl = tranLevelItem.gameObject.GetComponent<LevelCellControl>();
                    LevelCellControl guideLevelCellCtrl = copyList[copyList.Count - 1].GetComponent<LevelCellControl>();
                    if (levelCellCtrl != null)
                    {
                        guideLevelCellCtrl.infocell = levelCellCtrl.infocell;
                    }
                }

                NGUITools.SetActive(tranLevelItem.gameObject,false);
            }
        }

        public void ArrowFollowPropCell(Transform tranPropCell)
        {
            if (tranPropCell != null)
            {
                //获取被操作对象的坐标相对自己父节点的相对坐标
                Vector3 vec3 = SetArrowPosition(tranPropCell);

                //拷贝原始对象 放到Arrow的下方
                List<GameObject> copyList = ClnSreObjAndRetDes(tranPropCell.gameObject, vec3);

                //设置模拟物品单元格显示
                if (copyList != null && copyList[copyList.Count - 1] != null)
                {
                    // Item data and owned state are copied to the clone; here the original stays
                    // visible.
                    UIGamePropItemCtrl guidePropCellCtrl = copyList[copyList.Count - 1].GetComponent<UIGamePropItemCtrl>();
                    UIGamePropItemCtrl propCellCtrl = tranPropCell.gameObject.GetComponent<UIGamePropItemCtrl>();
                    if (guidePropCellCtrl != null && propCellCtrl != null)
                    {
                        guidePropCellCtrl.SetGoodBaseInfo(propCellCtrl.GetGoodBaseInfo());
                        guidePropCellCtrl.SetPlayerHave(propCellCtrl.GetPlayerHave());
                    }
                }
            }
        }

        public void ArrowFollowScienceCell(Transform tranScienceCell)
        {
            // Unlike the prop and level cells, no cell data is copied to the clone.
            if (tranScienceCell != null)
            {
                //获取被操作对象的坐标相对自己父节点的相对坐标
                Vector3 vec3 = SetArrowPosition(tranScienceCell);

                //拷贝原始对象 放到Arrow的下方
                CloneGameObject(tranScienceCell.gameObject, vec3);
            }
        }


        /// <summary>
        /// 设置箭头位置
        /// 获取被操作对象的坐标相对自己父节点的相对坐标
        /// </summary>
        /// <param name="tranSource"></param>
        /// <returns></returns>
        private Vector3 SetArrowPosition(Transform tranSource)
        {
            // The target's offset from its root is divided by the root scale to get root-space
            // units, then added to the arrow root position in the same units and scaled back.
            // Example: a target at world (0.5, 0.2) under a root at (0, 0) with scale 0.0025 gives
            // an offset of (200, 80); with the arrow root also at (0, 0) and scale 0.0025 the
            // arrow goes to (0.5, 0.2). The arrow keeps its own z. With no target or no arrow the
            // result is Vector3.zero, and callers place clones there.
            Vector3 vec3NewPos = Vector3.zero;

            if (tranSource != null && objArrow != null)
            {
                Vector3 position_source = tranSource.position - tranSource.root.position;
                Vector3 scale_source = tranSource.root.localScale;//NGUI的UI 缩放受到父节点scale影响
                position_source.x = position_source.x / scale_source.x;
                position_source.y = position_source.y / scale_source.y;

                Vector3 position_arrow = objArrow.transform.root.position;
                Vector3 scale_arrow = objArrow.transform.root.localScale;
                Vector3 position = new Vector3((position_arrow.x / scale_arrow.x + position_source.x) * scale_arrow.x, (position_arrow.y / scale_arrow.y + position_source.y) * scale_arrow.y, objArrow.transform.position.z);
                objArrow.transform.position = position;


                vec3NewPos = position;
            }

            return vec3NewPos;
        }


        private void ResetTweenerToBegin(GameObject gameObje)
        {
            if (gameObje != null)
            {
                // Only active tweens on the object and its children are found.
                UITweener[] listTweener = gameObje.GetComponentsInChildren<UITweener>();
                if (listTweener != null && listTweener.Length > 0)
                {
                    for (int i = 0; i < listTweener.Length; i++)
                    {
                        UITweener tween = listTweener[i];
                        if (tween != null)
                        {
                            tween.ResetToBeginning();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 销毁指引界面中 所有拷贝的对象
        /// </summary>
        public void DestroyAllCloneOjbs()
        {
            if (objCopyList != null)
            {
                for (int i = 0; i < objCopyList.Count; i++)
                {
                    Destroy(objCopyList[i]);
                }
            }
            // Clearing after the loop leaves the list empty, so the next step's clones start at
            // index 0.
            objCopyList.Clear();
        }

        /// <summary>
        /// 
        /// 拷贝自表和子表的信息
        /// 返回 拷贝对象的信息链表
        /// </summary>
        private List<GameObject> ClnSreObjAndRetDes(GameObject gameObj, Vector3 vec3Pos )
        {
            CloneGameObject(gameObj, vec3Pos);
            // The shared list itself is returned, so its last entry is the clone just added, as
            // long as Instantiate succeeded.
            return objCopyList;
        }

        /// <summary>
        /// 拷贝一个对象
        /// </summary>
        /// <param name="gameObj"></param>
        private void CloneGameObject(GameObject gameObj,Vector3 vec3Pos)
        {
            // The light is moved and shown before cloning, even if the copy then fails.
            SetUIGuideLightVisiable(true,vec3Pos);

            GameObject objnew = Instantiate(gameObj);
            if (objnew == null)
            {
                return;
            }

            //把layer赋值

            objnew.gameObject.layer = objArrow.gameObject.layer;
            // The clone and all its children take the arrow's layer, matching the guide window's
            // objects.
            NGUITools.SetChildLayer(objnew.transform, objArrow.gameObject.layer);

            // Parented beside the arrow, then placed at the world position and reset to unit local
            // scale.
            objnew.transform.parent = objArrow.transform.parent;
            objnew.transform.position = vec3Pos;
            objnew.transform.localScale = Vector3.one;


             objCopyList.Add(objnew);
        }

        private void CloneObjOnly(GameObject gameObj, Vector3 vec3Pos)
        {
            GameObject objnew = Instantiate(gameObj);
            if (objnew == null)
            {
                return;
            }

            //把layer赋值

            objnew.gameObject.layer = objArrow.gameObject.layer;
            NGUITools.SetChildLayer(objnew.transform, objArrow.gameObject.layer);

            objnew.transform.parent = objArrow.transform.parent;
            objnew.transform.position = vec3Pos;
            objnew.transform.localScale = Vector3.one;

            objCopyList.Add(objnew);
        }

        private void CloneObjRank(GameObject gameObj, Vector3 vec3Pos)
        {
            SetUIGuideLightVisiable(true, vec3Pos);

            GameObject objnew = Instantiate(gameObj);
            if (objnew == null)
            {
                return;
            }

            UISprite uisprite = objnew.GetComponent<UISprite>();
            if (uisprite != null)
            {
                // Clearing the anchor targets stops NGUI from pulling the clone back toward the
                // original's anchors, so it stays at vec3Pos.
                uisprite.leftAnchor.target = null;
                uisprite.rightAnchor.target = null;
                uisprite.topAnchor.target = null;
                uisprite.bottomAnchor.target = null;
            }

            //把layer赋值
            objnew.gameObject.layer = objArrow.gameObject.layer;
            NGUITools.SetChildLayer(objnew.transform, objArrow.gameObject.layer);

            objnew.transform.parent = objArrow.transform.parent;
            objnew.transform.position = vec3Pos;
            objnew.transform.localScale = Vector3.one;

            objCopyList.Add(objnew);
        }

        void SetUIGuideLightVisiable(bool bIsVisiable,Vector3 vec3Pos)
        {
            if (gameobjUIGuideLight != null)
            {
                NGUITools.SetActive(gameobjUIGuideLight, bIsVisiable);
                // The light is only moved when shown; hiding leaves its position as it was.
                if (bIsVisiable)
                {
                    gameobjUIGuideLight.transform.position = vec3Pos;
                }
            }
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        private void CleanAssests()
        {
            SetUIGuideLightVisiable(false,Vector3.zero);
            DestroyAllCloneOjbs();
        }


    }
}
