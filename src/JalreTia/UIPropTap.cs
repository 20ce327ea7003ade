using UnityEngine;
using EvvaRo;
namespace JalreTia
{
    /// <summary>
    /// Closes the PropTap window with its close button.
    /// </summary>
    public class UIPropTap : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.PropTap);
        }
    }
}
