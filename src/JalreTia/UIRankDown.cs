/*
 * Shows how the player's local and global ranks changed. RefreshInfo takes the old and new ranks
 * and writes the new ranks and their differences. BtnClickRank swaps this window for the ranking
 * list.
 */
using EvvaRo;
using UnityEngine;

namespace JalreTia
{
	public class UIRankDown : MonoBehaviour
	{
		public UILabel lableContext;

		public UILabel lableGloble;

		public UILabel lableLocal;

		public UILabel lableGlobleDown;

		public UILabel lbleLocalDown;

		public GameObject objIconG;

		public GameObject objIconL;

		private void Start()
		{
		}

		private void Update()
		{
		}

		public void RefreshInfo(int iOldL, int iNewL, int iOldG, int iNewG)
		{
			// A positive difference means a larger rank number, that is, a drop. For example, old
			// 10 and new 13 gives 3.
			int iDownG = iNewG - iOldG;
			int iDownL = iNewL - iOldL;
			// All five labels must be assigned, or nothing is written.
			if (this.lableContext != null && this.lableGloble != null && this.lableGlobleDown != null && this.lableLocal != null && this.lbleLocalDown != null)
			{
				// The encouragement text shows when neither rank dropped, and the warning text
				// shows when either did.
				if (iDownG <= 0 && iDownL <= 0)
				{
					this.lableContext.text = "赶快开始竞演，成为世上手速最快的人，钻石金币天天送！";
				}
				else
				{
					this.lableContext.text = "大事不好！你已经被其他玩家超越了，赶快开始竞演，将他们打败！";
				}
				// These widgets are only hidden, never shown again here, so a drop indicator stays
				// hidden if the window is refreshed later.
				if (iDownG <= 0)
				{
					NGUITools.SetActive(this.objIconG, false);
					NGUITools.SetActive(this.lableGlobleDown.gameObject, false);
				}
				if (iDownL <= 0)
				{
					NGUITools.SetActive(this.objIconL, false);
					NGUITools.SetActive(this.lbleLocalDown.gameObject, false);
				}
				this.lableGloble.text = iNewG.ToString();
				this.lableLocal.text = iNewL.ToString();
				this.lableGlobleDown.text = iDownG.ToString();
				this.lbleLocalDown.text = iDownL.ToString();
			}
		}

		public void BtnClickRank()
		{
			CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIRankDown);
			Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.Ranklist, Window.Modal);
			window.style = WindowActionStyle.None;
			window.Open();
		}

		public void BtnClickCloseMySelf()
		{
			CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIRankDown);
		}
	}
}
