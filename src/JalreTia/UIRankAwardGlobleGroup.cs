/*
 * Global group award window whose only behaviour is closing itself through the window manager.
 */
using EvvaRo;
using UnityEngine;

namespace JalreTia
{
	public class UIRankAwardGlobleGroup : MonoBehaviour
	{
		private void Start()
		{
		}

		private void Update()
		{
		}

		public void BtnClickCloseMyself()
		{
			CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.RankAwardGlobleGroup);
		}
	}
}
