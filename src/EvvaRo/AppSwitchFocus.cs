/*
 * Uses two flags to track switches to the background and back. The first pause event pauses a
 * running battle, opens the pause window and ends the analytics session. A later focus event that
 * finds isFocus set restarts the session and clears both flags.
 */
using UnityEngine;
using JalreTia;
namespace EvvaRo
{
	public class AppSwitchFocus : MonoBehaviour {

		//-------是否进入后台-----
		public bool isPause = false;

		//--------是否被重新唤醒-----
		public bool isFocus = false;

		void Start () {

		}

		void Update () {

		}
		void OnEnable()
		{
			isFocus = false;	
			isPause = false;
		}

		void OnApplicationPause()
		{
			// Only the first pause since the flags were cleared pauses the game; a repeated pause
			// marks the app as ready to resume.
			if (!isPause){
				pauseTime();
			}
			else
			{
				isFocus = true;
			}
			isPause = true;
		}

		void OnApplicationFocus()
		{
			if (isFocus){
				resumeList();
				isPause = false;
				isFocus = false;
			}

			// After a pause, the first focus event only arms isFocus, so the resume happens on a
			// later focus event.
			if (isPause)
				isFocus = true;
		}

		void resumeList()
		{
			TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "AiYouXi");
		}

		public void pauseTime()						//暂停
		{
			BtnClickOpenPauseView();
			TalkingDataGA.OnEnd();
		}

		public void BtnClickOpenPauseView()
		{
			
			//暂停游戏
			if(CxSingleton<BattleMgr>.Instance.GetGameState()==MelsaNo.EGameState.EGameState_playing)
			{
				CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_pause);
				Window pauseWindow=CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.Main_GamePause,Window.Modal);
				pauseWindow.style=WindowActionStyle.None;
				pauseWindow.Open();
			}
		}
	}
}
