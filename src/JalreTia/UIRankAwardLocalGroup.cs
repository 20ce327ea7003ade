/*
 * Local group award window. Half a second after Start it tells the player guide the view has
 * loaded, and its close handler closes it.
 */
using EvvaRo;
using UnityEngine;

namespace JalreTia
{
	public class UIRankAwardLocalGroup : MonoBehaviour
	{
		private void Start()
		{
			Invoke("CheckIfNeedGuide", 0.5f);
		}

		private void Update()
		{
		}

		private void CheckIfNeedGuide()
		{
			SingletonMono<PlayerGuide>.Instance.OnUIViewLoadEnd(WindowType.RankAwardLocalGroup);
		}

		public void BtnClickCloseMyself()
		{
			CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.RankAwardLocalGroup);
		}
	}
}
