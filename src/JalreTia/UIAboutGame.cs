/*
 * Window script whose only action, a close-button handler, closes the UIAboutGame window through
 * WindowManager.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
	public class UIAboutGame : MonoBehaviour 
	{
		void Start () 
		{
		
		}
		
		void Update () 
		{
		
		}
		
		public void BtnClickCloseMyself()
		{
			EvvaRo.CxSingleton<EvvaRo.WindowManager>.Instance.CloseWindow(WindowType.UIAboutGame);
		}	
	}
}
