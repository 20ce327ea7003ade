/*
 * Tracks which map regions have been revealed, and plays a timed reveal when the player's highest
 * open level first reaches a region's level. Each region's shown flag is kept in ObscuredPrefs
 * under a key built from its iOpendLevel. Awake seeds or loads these flags, and Start tints every
 * region that is already revealed. ShowOpenEarth, which LevelShowControl calls after a won level,
 * picks the first matching region and saves its flag. It then chains Invoke callbacks to lock the
 * screen, scroll, animate, scroll back, unlock and ask LevelShowControl to open the next level's
 * prepare window. iCurDone carries the chosen region's index across those callbacks.
 */
using UnityEngine;

namespace JalreTia
{
	public class LevelEarthOpenshow : MonoBehaviour 
	{
		public LevelShowControl 		levelShowCtrl		= null;
		public UIScrollBarsCtl			scrollBarCtrl		= null;
		
		public LevelEarthOpenshowHelp[] arrayEarthOpen    	= null;
		
		/// <summary>
		/// Index into arrayEarthOpen of the region being revealed; -1 until ShowOpenEarth finds a
		/// match, and EarthHappy and ScrollReset index with it, so they must only run after a
		/// match.
		/// </summary>
		private int iCurDone								= -1;

		void Awake() 
		{
			// Loading runs in Awake so each iState is set before Start's RefreshEarthInfo reads
			// it.
			InitEarthOpenInfo();
		}
		
		// Use this for initialization
		void Start () 
		{
	
			RefreshEarthInfo();
		}
		
		// Update is called once per frame
		void Update () 
		{
	
		}
		
		private void InitEarthOpenInfo()
		{
			// On the first run the marker key is missing, so it is written and every region's key
			// is seeded with 0 (not shown); iState keeps its default 0.
			if(!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("createearthopeninfo"))
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("createearthopeninfo", 1);
				for(int i = 0; i < arrayEarthOpen.Length; i++)
				{
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("earthopen_"+arrayEarthOpen[i].iOpendLevel.ToString(), 0);
				}
			}
			else
			{
				for(int i = 0; i < arrayEarthOpen.Length; i++)
				{
					// A missing key defaults to 1 here, so a region whose key was never seeded
					// reads as already shown and will not animate.
					int iEarthState = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("earthopen_"+arrayEarthOpen[i].iOpendLevel.ToString(), 1);
					arrayEarthOpen[i].iState = iEarthState;
				}
			}
		}
		
		private void RefreshEarthInfo()
		{
			for(int i = 0; i < arrayEarthOpen.Length; i++)
			{
				// A region is tinted only if the player has reached its level and its flag says it
				// was already shown; a region waiting for its animation keeps its untinted look.
				if(EvvaRo.CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen >= arrayEarthOpen[i].iOpendLevel && arrayEarthOpen[i].iState == 1)
				{
					if(arrayEarthOpen[i].objEarth != null)
					{
						UISprite[] arraySprites = arrayEarthOpen[i].objEarth.GetComponentsInChildren<UISprite>();
						if(arraySprites != null)
						{
							for(int j = 0; j < arraySprites.Length; j++)
							{
								arraySprites[j].color = new Color(255f, 255f, 255f, 1f);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns true only when a reveal sequence was started; SetLittleStarUp uses a false
		/// result to open the next level's prepare window itself.
		/// </summary>
		public bool ShowOpenEarth()
		{
			bool bNeedOpendEarth = false;
			for(int i = 0; i < arrayEarthOpen.Length; i++)
			{	
				// Exact equality: the animation fires only on the run where iMaxLvOpen equals a
				// region's level and the region is not yet shown, and only the first match is played.
				if(EvvaRo.CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen == arrayEarthOpen[i].iOpendLevel && arrayEarthOpen[i].iState == 0)
				{
					bNeedOpendEarth 				= true;
					iCurDone						= i;
					// The flag is saved before the animation starts, so the reveal plays at most
					// once even if the scene is left mid-sequence.
					SaveEarthOpenState(arrayEarthOpen[i]);
					arrayEarthOpen[i].iState 		= 1;
					DoShowOpenEarth(arrayEarthOpen[i]);
					break;
				}
			}
			return bNeedOpendEarth;
		}
		
		private void SaveEarthOpenState(LevelEarthOpenshowHelp showSender)
		{
			// Concatenating the int gives the same key text as iOpendLevel.ToString() in
			// InitEarthOpenInfo, so reads and writes use one key.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("earthopen_" + showSender.iOpendLevel, 1);
		}

		/// <summary>
		/// The callbacks run on one timeline; for example, with fMoveShowTime 1 and fEarthHappyTime
		/// 2, the mask opens at 0 and the scroll to iNeedSrollToLevel takes 1 s. EarthHappy fires
		/// at 1 and ScrollReset at 3, the mask closes at 4 and the next-level prepare request goes
		/// out at 4.1.
		/// </summary>
		private void DoShowOpenEarth(LevelEarthOpenshowHelp showSender)
		{
			if(showSender != null)
			{
				LockFullScreen();
				MoveScrollValueTo(showSender.iNeedSrollToLevel, showSender.fMoveShowTime);
				Invoke("EarthHappy", showSender.fMoveShowTime);
				Invoke("ScrollReset", showSender.fMoveShowTime + showSender.fEarthHappyTime);
		
				Invoke("UnlockFullScreen", showSender.fMoveShowTime * 2 + showSender.fEarthHappyTime);
				
				Invoke("SendMsgOpenNextLevelPre", showSender.fMoveShowTime * 2 + showSender.fEarthHappyTime + 0.1f);
			}
		}
		
		private void SendMsgOpenNextLevelPre()
		{
			if(levelShowCtrl != null)
			{
				levelShowCtrl.OpenNextLevelPre();
			}
		}
		
		private void EarthHappy()
		{
			if(arrayEarthOpen[iCurDone] != null)
			{
				if(arrayEarthOpen[iCurDone].objEarth != null)
				{
					UISprite[] arraySprites = arrayEarthOpen[iCurDone].objEarth.GetComponentsInChildren<UISprite>();
					if(arraySprites != null)
					{
						for(int j = 0; j < arraySprites.Length; j++)
						{
							// Each child sprite tweens to white over fEarthHappyTime, which ends
							// just as ScrollReset fires.
							TweenColor.Begin(arraySprites[j].gameObject, arrayEarthOpen[iCurDone].fEarthHappyTime, new Color(1f, 1f, 1f, 1f));
						}
					}
					EvvaRo.SingletonMono<EvvaRo.StaticParticleMgr>.Instance.PlayParticleAsChild(MelsaNo.EParticleType.EParticle_StarDisplay, arrayEarthOpen[iCurDone].objEarth.transform, 5);
				}
			}
			
			EvvaRo.SingletonMono<EvvaRo.StaticSoundMgr>.Instance.PlaySoundEffect(MelsaNo.ESoundType.ESound_stardisplay);
		}
		
		private void ScrollReset()
		{
			if(scrollBarCtrl != null)
			{
				if(arrayEarthOpen[iCurDone] != null)
				{
					// Scrolls back to the player's current highest level over the same move time,
					// so it ends when UnlockFullScreen fires.
					scrollBarCtrl.ChgBarValueSmooth(EvvaRo.CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen, arrayEarthOpen[iCurDone].fMoveShowTime);
				}
			}
		}
		
		private void MoveScrollValueTo(int iLevel, float fTime)
		{
			if(scrollBarCtrl != null)
			{
				scrollBarCtrl.ChgBarValueSmooth(iLevel, fTime);
			}
		}
		
		private void LockFullScreen()
		{
			// Opens the UIEarthOpenMask window for the whole sequence; UnlockFullScreen closes it
			// by window type.
			EvvaRo.Window wdEarthOpenMask 	= EvvaRo.CxSingleton<EvvaRo.WindowManager>.Instance.OpenNewWindow(EvvaRo.WindowType.UIEarthOpenMask);
			wdEarthOpenMask.style 			= EvvaRo.WindowActionStyle.None;
			wdEarthOpenMask.Open();
		}
		
		private void UnlockFullScreen()
		{
			EvvaRo.CxSingleton<EvvaRo.WindowManager>.Instance.CloseWindow(EvvaRo.WindowType.UIEarthOpenMask);
		}
	}
	
	/// <summary>
	/// Per-region settings filled in the Inspector: the level that reveals the region, the level to
	/// scroll to, the two phase durations and the root object whose sprites are recolored.
	/// </summary>
	[System.Serializable]
	public class LevelEarthOpenshowHelp
	{
		public int iOpendLevel 			= -1;
		public int iNeedSrollToLevel 	= -1;
		public float fMoveShowTime 		= 0.0f;
		public float fEarthHappyTime 	= 0.0f;
		public GameObject objEarth		= null;
		
		/// <summary>
		/// Runtime flag, 0 not shown and 1 shown, loaded from prefs in InitEarthOpenInfo and hidden
		/// from the Inspector.
		/// </summary>
		[HideInInspector]
		public int iState				= 0;
	}
}
