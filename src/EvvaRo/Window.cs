/*
 * Wraps one UI window GameObject and manages how it is layered, placed, opened and closed. The
 * constructor runs Init, which uses the static counters to give the window's cameras depths above
 * every earlier window, and does the same for its panels when AutoDepth is set. Init also puts the
 * window at a free horizontal slot, adds a shield for Modal or CloseOnClickOutSide windows, and
 * then hides it. Open shows the window, and Close shrinks its Father child, releases its slot and
 * destroys the object after fActionTime through a TaskExecutor task. The posSet slots and the
 * sFlag count are shared by all windows and reset by OnSceneSwitch.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvvaRo
{
    /// <summary>
    /// A horizontal x position a window can occupy, and whether a window currently holds it.
    /// </summary>
    class UIAdjustPos
    {
        public UIAdjustPos(float f)
        {
            fX = f;
        }
        public float fX;
        public bool bUsed = false;
    }

    public class Window
    {
        /// <summary>
        /// Bit flags combined with | in the constructor's flag argument and tested with &amp; in
        /// Init.
        /// </summary>
        public const int Common = 1 << 0;
        public const int Modal = 1 << 1;
        public const int CloseOnClickOutSide = 1 << 2;
        public const int NoBackground = 1 << 3;
        public const int AutoDepth = 1 << 4;
        public const int GuideDepth = 1 << 5;

        public const string ROOT = null;
        const float fActionTime = 0.3f;

        /// <summary>
        /// Shared counters that only grow: each new window's panels and cameras get depths above
        /// those of every window created before it.
        /// </summary>
        static int s_nDepth = 0;
        static float s_fCameraDepth = -1;

        GameObject _gameObject;
        public WindowActionStyle style = WindowActionStyle.Scale;


        int _Flag;
        UIButton _shieldButton;
        WindowType _Type;
        GameObject _panel;
        GameObject _father;
        bool _Closing;
        UITweener tweener;
        UIAdjustPos _adjust;

        static HashSet<UIAdjustPos> posSet = new HashSet<UIAdjustPos>();

        // 默认左右，最大可能 20 个窗口
        static Window()
        {
            // Creates 40 slots at ±10, ±20 ... ±200, so up to 40 windows can hold distinct x
            // positions.
            float fBase = 10f;
            for (int i = 0; i < 20; i++)
            {
				posSet.Add(new UIAdjustPos(-(i + 1) * fBase));
                posSet.Add(new UIAdjustPos((i+1) * fBase));
            }
        }

        static UIAdjustPos GetAdjustPos()
        {
            // Returns the first free slot in the HashSet's enumeration order, which is not fixed,
            // or null once all 40 slots are taken. The caller marks the slot as used.
            foreach (var v in posSet)
            {
                if (!v.bUsed)
                {
                    return v;
                }
            }
            Debug.LogWarning("自动位置不够用了");
            return null;
        }

        public static void OnSceneSwitch()
        {
            foreach (var v in posSet)
            {
                // Frees every slot and zeroes sFlag, whatever windows still exist.
                v.bUsed = false;
            }
            sFlag = 0;
        }

        /// <summary>
        /// Get window type.
        /// </summary>
        public WindowType WindowType
        {
            get
            {
                return _Type;
            }
        }

        /// <summary>
        /// find components from root
        /// </summary>
        public T GetComponent<T>(string pathWithoutPrefix) where T : MonoBehaviour
        {
            return MonoWindowBase.GetComponent<T>(this._gameObject.transform, pathWithoutPrefix);
        }

        public Window(WindowType eType, GameObject go, int flag)
        {
            // A null go is only logged; Init then throws on its first use of _gameObject.
            if (go == null)
                Debug.LogError("param GameObject should not be null");

            _gameObject = go;
            _Flag = flag;
            _Type = eType;

            Init();
        }

        bool Init()
        {
            Camera[] allUICamera = _gameObject.GetComponentsInChildren<Camera>(true);
            // Sorting by existing depth first keeps the prefab's own camera order. For the first
            // window, cameras at depths 5 and 1 become -0.99 for the depth-1 camera and -0.98 for
            // the depth-5 camera.
            ArreaSortCamera(allUICamera);
            for (int i = 0; i < allUICamera.Length; ++i)
            {
                s_fCameraDepth += 0.01f;
                allUICamera[i].depth = s_fCameraDepth;
            }
            
            //强制将指引层排到最上面
            if((GuideDepth & _Flag) != 0)
            {
                // Guide windows ignore the shared counter and take fixed depths 80, 81 and so on,
                // which stay above ordinary windows until the shared depth counter passes 80.
                int nDepth = 80;
                for (int i = 0; i < allUICamera.Length; ++i)
                {
                    allUICamera[i].depth = nDepth;
                    nDepth++;
                }
            }

            _adjust = GetAdjustPos();
            // With every slot taken, the rest of Init is skipped: no shield, no panel depths and
            // no initial hide, so the window keeps whatever active state it was created with.
            if (_adjust == null)
            {
                return false;
            }
            _adjust.bUsed = true;
            _gameObject.transform.position = new Vector3(_adjust.fX, _gameObject.transform.position.y, _gameObject.transform.position.z);
            
            if (((_Flag & Modal) != 0) && ((_Flag & CloseOnClickOutSide) != 0))
            {
                // Both flags together are only logged; the window is still built with a shield.
                Debug.LogError("what is your real purpose??");
            }


            _panel = _gameObject;

            Transform father = _panel.transform.Find("Father");
            if (father != null)
                _father = father.gameObject;

            if ((_Flag & Modal) != 0 || (_Flag & CloseOnClickOutSide) != 0)
            {
                // The shield is a prefab clone parented to the window at the window's position.
                // Its button gets the default handler, which closes only CloseOnClickOutSide
                // windows and only logs for a Modal one.
                var prefabOrignal = Resources.Load("Prefab/UI/Shield_Sprite") as GameObject;
                if (prefabOrignal != null && _panel != null)
                {
                    // Place Shield Button
                    var goClone = Object.Instantiate(prefabOrignal, _gameObject.transform.position, _gameObject.transform.rotation) as GameObject;
                    if (goClone != null)
                    {
                        goClone.transform.parent = _gameObject.transform;
                        goClone.transform.localScale = new Vector3(1, 1, 1);
                    }
                    _shieldButton = goClone.GetComponentInChildren<UIButton>();
                    UIEventListener.Get(_shieldButton.gameObject).onClick = DefaultShieldButtonClickCallBack;
                    var blackSprite = goClone.GetComponentInChildren<UISprite>();
                    // NoBackground hides the first UISprite in the clone, while the button stays
                    // active.
                    if ((Window.NoBackground & _Flag) != 0)
                    {
                        blackSprite.gameObject.SetActive(false);
                    }
                }
            }
            if ((_Flag & Window.AutoDepth) != 0)
            {
                // Panels are ordered by prefab depth and renumbered from the shared counter,
                // keeping their relative order. With the counter at 10, prefab depths 3, 0 and 1
                // become 13, 11 and 12.
                UIPanel[] allPanels = _gameObject.GetComponentsInChildren<UIPanel>(true);
                ArreaSort(allPanels);
                allPanels[0].depth = 0; // Panel里面的depth需要从0开始
                for (int i = 0; i < allPanels.Length; i++)
                {
                    allPanels[i].depth = ++s_nDepth;
                }
            }

            BeforeOpen();
            return true;
        }

        /// <summary>
        /// Selection sort by ascending depth, done in place; panels with equal depths may change
        /// their relative order.
        /// </summary>
        public void ArreaSort(UIPanel[] panels)
        {
            int minNumIndex = 0;
            for (int i = 0; i < panels.Length; i++)
            {
                minNumIndex = i;
                for (int j = i + 1; j < panels.Length; j++)
                {
                    if (panels[j].depth < panels[minNumIndex].depth)
                    {
                        minNumIndex = j;
                    }
                }
                UIPanel temp = panels[minNumIndex];
                panels[minNumIndex] = panels[i];
                panels[i] = temp;
            }
        }

        public void ArreaSortCamera(Camera[] cameras)
        {
            int minNumIndex = 0;
            for (int i = 0; i < cameras.Length; i++)
            {
                minNumIndex = i;
                for (int j = i + 1; j < cameras.Length; j++)
                {
                    if (cameras[j].depth < cameras[minNumIndex].depth)
                    {
                        minNumIndex = j;
                    }
                }
                Camera temp = cameras[minNumIndex];
                cameras[minNumIndex] = cameras[i];
                cameras[i] = temp;
            }
        }

        /// <summary>
        /// New windows start hidden until Open is called.
        /// </summary>
        void BeforeOpen()
        {
            SetActive(false);
        }

        public void Open()
        {
            // Opening a window that is already visible does nothing, so the touch counter is not
            // raised twice.
            if (gameObject != null && gameObject.activeSelf)
            {
                return;
            }
            OnOpen();
            SetActive(true);
        }

        /// <summary>
        /// call destroy method, delay destroy when window is fully gone
        /// </summary>
        public void Close()
        {
            // _Closing lets OnFinish destroy the object; OnFinish does nothing for a window that
            // was not closed.
            _Closing = true;
            DoActionNew(false);
            OnClose();
        }

        public void DestroyAndRemoveFromMgr()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(_Type);
        }

        /// <summary>
        /// Has the Task delegate's shape so it can run from TaskExecutor; its arguments are
        /// ignored.
        /// </summary>
        public void OnFinish(object obj, int _time)
        {
            if (_Closing)
            {
                NGUITools.Destroy(gameObject);
            }
        }

        void DoAction(bool bOpen)
        {
            if (bOpen)
            {
                if (_panel == null)
                    return;
                //scale
                //move from left to right..
                switch (style)
                {
                    case WindowActionStyle.Scale:
                        _panel.transform.localScale = Vector3.zero;
                        tweener = TweenScale.Begin(_panel, fActionTime, Vector3.one);
                        break;
                    case WindowActionStyle.LeftToRight:
                        Vector3 originPos = _panel.transform.localPosition;
                        // Starts one screen width to the left and tweens back to where the panel
                        // was.
                        _panel.transform.localPosition = new Vector3(originPos.x - Screen.width, originPos.y, originPos.z);
                        tweener = TweenPosition.Begin(_panel, fActionTime, originPos);
                        break;
                    default:
                        break;
                }

            
                if (bOpen && tweener != null)
                {
                    tweener.PlayForward();
                }
            }
            else
            {
                if (tweener != null)
                {
                    tweener.PlayReverse();
                    tweener = null;
                    // TaskExecutor counts down with scaled deltaTime, so while timeScale is 0 a
                    // scheduled task would never fire; the window is finished at once instead.
                    if(Time.timeScale == 0)
                    {
                        OnFinish(null, 0);
                    }
                    else
                    {
                        Task taskEnd = new Task(OnFinish);
                        // Setting fCurTime to fActionTime delays the single run by 0.3 s; nLoop is
                        // left at 0, so the task runs once.
                        taskEnd.fCurTime = taskEnd.fTimeInterval = fActionTime;
                        SingletonMono<TaskExecutor>.Instance.ScheduleTask(taskEnd);
                    }
                    
                }
                else
                {
                    OnFinish(null, 0);
                }
            }
        }

        void DoActionNew(bool bOpen)
        {
            // Only a window with a Father child animates. It scales to zero over fActionTime and
            // is destroyed when the one-shot task fires after the same time. Without that child,
            // the window is destroyed at once.
            if (bOpen == false && _father != null)
            {
                tweener = TweenScale.Begin(_father, fActionTime, Vector3.zero);
                if (bOpen == false && tweener != null)
                {
                    tweener.enabled = true;
                    tweener.PlayForward();
                    tweener = null;
                }

                Task taskEnd = new Task(OnFinish);
                taskEnd.fCurTime = taskEnd.fTimeInterval = fActionTime;
                // The task runs on scaled time, so while Time.timeScale is 0 the destroy waits
                // until time resumes.
                SingletonMono<TaskExecutor>.Instance.ScheduleTask(taskEnd);
            }
            else
            {
                OnFinish(null, 0);
            }
        }

        public GameObject gameObject
        {
            set { _gameObject = value; }
            get { return _gameObject; }
        }

        /// <summary>
        /// Regist to either common button or shield button, which only CloseOnClickOutSide or Modal windows can regist..
        /// </summary>
        public void RegistClickEvent(UIEventListener.VoidDelegate _delegate, bool bReplace)
        {
            // Only windows that got a shield in Init can take click handlers.
            if (_shieldButton == null)
            {
                Debug.LogError("模态框或者点击外部关闭的窗口才可以注册点击事件");
                return;
            }

            // Replacing drops the default close-on-click handler, while adding keeps it and runs
            // both handlers.
            if (bReplace)
            {
                UIEventListener.Get(_shieldButton.gameObject).onClick = _delegate;
            }
            else
            {
                UIEventListener.Get(_shieldButton.gameObject).onClick += _delegate;
            }
        }

        void DefaultShieldButtonClickCallBack(GameObject button)
        {
            Debug.Log("Shield Click");
            if ((_Flag & CloseOnClickOutSide) != 0)
            {
                CxSingleton<WindowManager>.Instance.CloseWindow(_Type);
            }
        }

        /// <summary>
        /// Count of shielded windows: raised in OnOpen, lowered in OnClose and zeroed in
        /// OnSceneSwitch.
        /// </summary>
        public static int sFlag = 0;
        public static void AddTouchFlag()
        {
            if ((++sFlag) > 0)
            {
            }
        }

        public static void DelTouchFlag()
        {
            if ((--sFlag) <= 0)
            {
            }
        }

        void OnOpen()
        {
            if (_shieldButton != null)
            {
                AddTouchFlag();
            }
        }

        public void OnClose()
        {
            if (_shieldButton != null)
            {
                DelTouchFlag();
            }
            // Frees the x slot for the next window. Clearing _adjust means a second Close leaves
            // the slot alone.
            if(_adjust != null)
            {
                _adjust.bUsed = false;
                _adjust = null;
            }
        }

        public void SetActive(bool bActive)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(bActive);
            }
        }
    }
}
