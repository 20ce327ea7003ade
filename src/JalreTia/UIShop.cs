using UnityEngine;
using EvvaRo;

namespace JalreTia
{
    /// <summary>
    /// Shop window whose close button sends the close request to WindowManager.
    /// </summary>
    public class UIShop : MonoBehaviour 
    {
        public UIShop()
        {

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
        /// 关闭该窗口
        /// </summary>
        public void BtnClickCloseMyself()
        {
            // Closes by window type, so it acts on the ShopShow window and not on this object
            // itself.
            WindowManager.Instance.CloseWindow(WindowType.ShopShow);
        }
    }
}
