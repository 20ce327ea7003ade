/*
 * Tracks switches to the background and back with the same two-flag scheme as AppSwitchFocus. On
 * the first pause it ends the analytics session, recalculates the player's health and refreshes
 * the top frame's display instead of pausing the battle.
 */
using UnityEngine;
using JalreTia;
namespace EvvaRo
{
	public class AppSwitchFocus_main : MonoBehaviour {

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
	
			if (isPause)
				isFocus = true;
		}
		
		void resumeList()
		{
			TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "AiYouXi");
		}
		
		public void pauseTime()						//暂停
		{
			TalkingDataGA.OnEnd();
			CxSingleton<PlayerInfo>.Instance.CalulateHealthByBack();
			RefreshTili();

		}

		void RefreshTili()
		{
			// 刷新体力
			Window top = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelShow_top);
			// Nothing is refreshed when the top window is not open or has no UITopFrame component.
			if(top != null)
			{
				UITopFrame topFrame = top.gameObject.GetComponent<UITopFrame>();
				if(topFrame != null)
					topFrame.RefreshTili();
			}
		}
		
		/// <summary>
		/// None of this class's callbacks call this method. It pauses only while the battle state
		/// is playing, then opens the pause window as a modal window with style None.
		/// </summary>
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
