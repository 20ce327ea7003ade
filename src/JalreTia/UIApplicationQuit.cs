/*
 * Quits the application from one handler and closes the UIRankAppQuit window from the other.
 */
using UnityEngine;
using EvvaRo;

namespace JalreTia
{
    public class UIApplicationQuit : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
        }

        public void OnApplicationQuit()
        {
            Application.Quit();
        }

        public void BtnClickCance()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIRankAppQuit);
        }

    }
}
