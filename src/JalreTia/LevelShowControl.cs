/*
 * Builds and drives the level map. Awake instantiates a level cell under each position anchor of
 * five 20-level chapters, and Start refreshes every cell from PlayerLevelInfo. Start also marks
 * the cell at iMaxLvOpen as the current challenge and scrolls there. Level number n maps to
 * chapter n / 20 and slot n % 20 throughout. After a battle, the progress head icon is placed on
 * the new level's anchor. If the level was broken, the icon pops in and LevelEarthOpenshow may
 * play a region reveal before the level-prepare window opens. The single objProgressIcon is
 * created lazily and reparented on each move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelsaNo;
using EvvaRo;

namespace JalreTia
{
	public class LevelShowControl : MonoBehaviour 
	{
		public GameObject 			levelcellPrefab 				= null;
		public UIScrollBarsCtl		scrollBarCtl					= null;
		public GameObject			objProgressIconPrefab			= null;	
		private GameObject			objProgressIcon					= null;	
	
		private TweenScale			tweenScale 						= null;
		public LevelEarthOpenshow	scptEarthOpenShow				= null;
		
		/// <summary>
		/// 20 levels per chapter and 5 built chapters give cells for levels 0 to 99.
		/// </summary>
		const int 					iChapterSize					= 20;
		const int					iChapterMax						= 5;
		
		/// <summary>
		/// Six anchor lists exist, but only the first five get cells; levelchapterpos6 is read only
		/// by GetLevelMonther for levels 100 to 119.
		/// </summary>
		public List<GameObject>		levelchapterpos1 				= new List<GameObject>();
		public List<GameObject>		levelchapterpos2 				= new List<GameObject>();
		public List<GameObject>		levelchapterpos3 				= new List<GameObject>();
		public List<GameObject>		levelchapterpos4 				= new List<GameObject>();
		public List<GameObject>		levelchapterpos5 				= new List<GameObject>();
		public List<GameObject>		levelchapterpos6 				= new List<GameObject>();
	
		/// <summary>
		/// Created cells per chapter, indexed by slot, with null where the anchor was null.
		/// </summary>
		private List<GameObject>	levelchapter1 					= new List<GameObject>();
		private List<GameObject>	levelchapter2 					= new List<GameObject>();
		private List<GameObject>	levelchapter3 					= new List<GameObject>();
		private List<GameObject>	levelchapter4 					= new List<GameObject>();
		private List<GameObject>	levelchapter5 					= new List<GameObject>();
		
		/// <summary>
		/// One entry per level index 0 to 99, read by RefreshLittleStar.
		/// </summary>
		public LittleStarHelper[]	littleStarArea 					= new LittleStarHelper[100];
	
		private void Awake() 
		{
			// Cells are built in Awake so Start's RefreshAllInfo finds them; InitLevelInfo also
			// runs before that refresh reads level data.
			CreateLevel();
			EvvaRo.CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
		}
	
		void Start()
		{	
			SingletonMono<StaticSoundMgr>.Instance.PlaySoundBackground(ESoundType.ESound_cellbgm, transform, true);		
			RefreshAllInfo();
		}
		
		void Update()
		{
			
		}
		
		void CreateLevel()
		{
			CreateLevelByChapterList(levelchapterpos1, levelchapter1);
			CreateLevelByChapterList(levelchapterpos2, levelchapter2);
			CreateLevelByChapterList(levelchapterpos3, levelchapter3);
			CreateLevelByChapterList(levelchapterpos4, levelchapter4);
			CreateLevelByChapterList(levelchapterpos5, levelchapter5);
		}
		
		/// <summary>
		/// The pos list must hold at least iChapterSize entries or the index throws. A null slot
		/// gets no cell and is saved as null, so the saved list still lines up with level numbers.
		/// </summary>
		private void CreateLevelByChapterList(List<GameObject> listSender, List<GameObject> listSaveSender)
		{
			if(listSender != null)
			{
				for(int i = 0; i < iChapterSize; i++)
				{
					if(listSender[i] != null)
					{
						// The cell is spawned at this object's pose, then parented and moved onto
						// the anchor; resetting localScale makes it take the anchor's scale.
						GameObject objLevelCell = Instantiate(levelcellPrefab, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
						if(objLevelCell != null)
						{
							objLevelCell.transform.parent = listSender[i].transform;
							objLevelCell.transform.position = listSender[i].transform.position;
							objLevelCell.transform.localScale = new Vector3(1f, 1f, 1f);
							
							listSaveSender.Add(objLevelCell);
						}
					}
					else
					{
						listSaveSender.Add(null);
					}
				}
			}
		}

		private void RefreshChapterInfo(List<GameObject> listSender, int iChapterIndex)
		{
			if(iChapterIndex >= 0 && iChapterIndex < iChapterMax)
			{
				if(listSender != null)
				{
					for(int i = 0; i < iChapterSize; i++)
					{
						if(listSender[i] != null)
						{
							LevelCellControl cellCtrl = listSender[i].GetComponent<LevelCellControl>();
							if(cellCtrl != null)
							{
								// Global level number from chapter and slot, e.g. chapter index 2,
								// slot 5 gives level 45.
								int iLevelIndex = iChapterIndex * iChapterSize + i;
								cellCtrl.RefreshInfo(PlayerLevelInfo.Instance.GetLevelInfoByIndex(iLevelIndex));
							}
						}
						else
						{	
							// Logs the level number of a slot that has no cell.
							Debug.Log("关卡为空 " + (iChapterIndex * iChapterSize + i));
						}
					}
				}
			}
		}	
		
		/// <summary>
		/// Returns null for a slot outside 0 to 19 or a null list.
		/// </summary>
		private GameObject GetCurrentLevelObj(List<GameObject> listSender, int iIndex)
		{
			if(iIndex >= 0 && iIndex < iChapterSize)
			{
				if(listSender != null)
				{
					return listSender[iIndex];
				}
			}
			return null;
		}
		
		private void SetCurrentChallenge(List<GameObject> listSender, int iIndex)
		{
			if(iIndex >= 0 && iIndex < iChapterSize)
			{
				if(listSender != null)
				{
					if(listSender[iIndex] != null)
					{
						LevelCellControl cellCtrl = listSender[iIndex].GetComponent<LevelCellControl>();
						if(cellCtrl != null)
						{
							cellCtrl.SetCurrentChallenge();
						}
					}
				}
			}
		}
		public void RefreshAllInfo()
		{
			RefreshLevelInfo();
			RefreshCurrentLevel();
		}
		
		public void RefreshLevelInfo()
		{
			RefreshChapterInfo(levelchapter1, 0);
			RefreshChapterInfo(levelchapter2, 1);
			RefreshChapterInfo(levelchapter3, 2);
			RefreshChapterInfo(levelchapter4, 3);
			RefreshChapterInfo(levelchapter5, 4);
		}
		
		/// <summary>
		/// Example: iMaxLvOpen 47 gives chapter 2 and slot 7, so levelchapter3[7] is returned; 100
		/// or more gives no case and returns null.
		/// </summary>
		public GameObject GetCurrentLevelObj()
		{
			GameObject objLevel = null;
			int iMaxLevelShowed = PlayerLevelInfo.Instance.iMaxLvOpen;
			int iChapterIndex = iMaxLevelShowed / iChapterSize;
			int iLevelIndex = iMaxLevelShowed % iChapterSize;
			switch(iChapterIndex)
			{
            	case 0:
            		objLevel = GetCurrentLevelObj(levelchapter1, iLevelIndex);
            		break;
            	case 1:
            		objLevel = GetCurrentLevelObj(levelchapter2, iLevelIndex);
            		break;
         		case 2:
            		objLevel = GetCurrentLevelObj(levelchapter3, iLevelIndex);
            		break;
            	case 3:
            		objLevel = GetCurrentLevelObj(levelchapter4, iLevelIndex);
            		break;
            	case 4:
            		objLevel = GetCurrentLevelObj(levelchapter5, iLevelIndex);
            		break;
			}
			return objLevel;
		}
		
		/// <summary>
		/// Marks the current cell, moves the head icon unless the after-battle award flow is
		/// pending, and then scrolls the map to the current level.
		/// </summary>
		public void RefreshCurrentLevel()
		{	
			int iMaxLevelShowed = PlayerLevelInfo.Instance.iMaxLvOpen;
			int iChapterIndex = iMaxLevelShowed / iChapterSize;
			int iLevelIndex = iMaxLevelShowed % iChapterSize;
			switch(iChapterIndex)
			{
            	case 0:
            		SetCurrentChallenge(levelchapter1, iLevelIndex);
            		break;
            	case 1:
            		SetCurrentChallenge(levelchapter2, iLevelIndex);
            		break;
         		case 2:
            		SetCurrentChallenge(levelchapter3, iLevelIndex);
            		break;
            	case 3:
            		SetCurrentChallenge(levelchapter4, iLevelIndex);
            		break;
            	case 4:
            		SetCurrentChallenge(levelchapter5, iLevelIndex);
            		break;
			}
			
			if(!CxSingleton<BattleAwardMgr>.Instance.bShowAfterBattle)
			{
				MoveProgressIcon(CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen, CxSingleton<BattleMgr>.Instance.iCurChaLevel);
			}	
			// The scroll adjust waits for the end of the current frame inside the coroutine.
			StartCoroutine("AdjuseScrollOffset", iMaxLevelShowed);
		}
		
		/// <summary>
		/// When the current level was broken, stars of levels below iMaxLvOpen - 1 are recolored
		/// and the loop returns on reaching that level; e.g. iMaxLvOpen 5 recolors levels 0 to 3
		/// and returns at 4. Otherwise all levels below iMaxLvOpen are recolored, skipping null
		/// sprites.
		/// </summary>
		void RefreshLittleStar()
		{
			if(CxSingleton<BattleMgr>.Instance.bBrokeCurLevel)
			{
				for(int i = 0; i < 100; i++)
				{
					if(i < CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen && littleStarArea[i] != null)
					{
						if(i == CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen - 1) 
						{
							return;
						}
						for(int j = 0; j < littleStarArea[i].littleStars.Count; j++)
						{
							littleStarArea[i].littleStars[j].color = new Color(255f, 255f, 255f); 
						}
					}
				}
			}
			else
			{
				for(int i = 0; i < 100; i++)
				{
					if(i < CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen && littleStarArea[i] != null)
					{
						for(int j = 0; j < littleStarArea[i].littleStars.Count; j++)
						{
							if(littleStarArea[i].littleStars[j] != null)
							{
								littleStarArea[i].littleStars[j].color = new Color(255f, 255f, 255f); 
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Notifies PlayerGuide only once the highest open level is at least 2, then places the
		/// head icon.
		/// </summary>
		public void ReceiveMoveProIconMsg()
		{
			if(CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen >= 2)
			{
				SingletonMono<PlayerGuide>.Instance.OnUIViewLoadEnd(WindowType.LevelShow_bottom);
			}
			MoveProgressIcon(CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen, CxSingleton<BattleMgr>.Instance.iCurChaLevel);
		}
		
		/// <summary>
		/// A broken level starts the animated sequence; otherwise the icon is only placed on
		/// iNewLevel's anchor.
		/// </summary>
		private void MoveProgressIcon(int iNewLevel, int iOldLevel)
		{
			if(CxSingleton<BattleMgr>.Instance.bBrokeCurLevel)
			{
				SetLittleStarUp();
			}
			else
			{
				CreateProIcon(iNewLevel);
			}			
		}
		
		
		/// <summary>
		/// The head icon appears after 0.3 s. If a region reveal starts, LevelEarthOpenshow opens
		/// the next prepare window at its end; otherwise it opens here after 1.5 s. With no
		/// scptEarthOpenShow assigned, neither path opens it.
		/// </summary>
		private void SetLittleStarUp()
		{
			float fDelayShowIcon	= 0;
			Invoke("ShowHeadIcon", fDelayShowIcon + 0.3f);
			
			if(scptEarthOpenShow != null)
			{
				if(!scptEarthOpenShow.ShowOpenEarth())
				{
					Invoke("OpenNextLevelPre", fDelayShowIcon + 1.5f);
				}
			}
		}
		
		/// <summary>
		/// Schedules TaskCDCallBack on the TaskExecutor with the sprite as its parameter and both
		/// fCurTime and fTimeInterval set to fDelayTime.
		/// </summary>
		public  void StartTaskStarBomb(float fDelayTime, UISprite cellSender)
		{
			Task TaskCtrl = new Task(TaskCDCallBack);
			TaskCtrl.param = cellSender;
			TaskCtrl.fCurTime = TaskCtrl.fTimeInterval = fDelayTime;
			SingletonMono<TaskExecutor>.Instance.ScheduleTask(TaskCtrl);
		}
		
		private void TaskCDCallBack(object obj, int nLoop)
		{
			UISprite cell = (UISprite)obj;
			if(cell != null)
			{	
				cell.color = new Color(255f, 255f, 255f);
			}
		}
		
		/// <summary>
		/// Returns without action at level 100 or above, during an active guide step, or when the
		/// highest open level is 3 or 4. Otherwise it makes iMaxLvOpen the current and old
		/// challenge level as a non-rank battle and opens the prepare window from the level map.
		/// </summary>
		public void OpenNextLevelPre()
		{
			if(CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen < 100)
			{
				if(PlayerGuide.Instance.CurrentStep != null) 		{	return;		}
				if(PlayerLevelInfo.Instance.iMaxLvOpen == 3 || PlayerLevelInfo.Instance.iMaxLvOpen == 4)	{	return;		}

				EvvaRo.CxSingleton<BattleMgr>.Instance.iCurChaLevel 	= EvvaRo.CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen; 			
				EvvaRo.CxSingleton<BattleMgr>.Instance.iOldChaLevel 	= EvvaRo.CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen;			
				EvvaRo.CxSingleton<BattleMgr>.Instance.bRankBattle	= false;

				Window wdLevelPrepare 						= CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelPrepare, (int) UILevelPrepare.UIFromWhere.UILevelMap);
				wdLevelPrepare.style 						= WindowActionStyle.None;
				wdLevelPrepare.Open();
			}
		}
		
		/// <summary>
		/// CreateProIcon creates objProgressIcon before its anchor lookup, so the icon exists here
		/// even if the lookup failed.
		/// </summary>
		void ShowHeadIcon()
		{
			CreateProIcon(CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen);
			SingletonMono<StaticParticleMgr>.Instance.PlayParticleAsChild(EParticleType.EParticle_headicon_show, objProgressIcon.transform, 5);
			SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_headicon_show);
			tweenScale = objProgressIcon.GetComponent<TweenScale>();
			if(tweenScale != null)
			{
				tweenScale.PlayForward();	
			}
		}
		
		/// <summary>
		/// The icon is instantiated once and reused; if no anchor is found it logs a warning and
		/// stays where it was.
		/// </summary>
		private void CreateProIcon(int iLevel)
		{
			if(objProgressIcon == null)
			{
				objProgressIcon 						= Instantiate(objProgressIconPrefab, 
																				transform.position, 
																				transform.rotation) as GameObject;
			}
			
			GameObject objLevel = GetLevelMonther(iLevel);
			if(objLevel == null)
			{
				Debug.LogWarning("can't find levle monther para:" + iLevel);
				return;
			}
			
			objProgressIcon.transform.parent				= objLevel.transform;
			objProgressIcon.transform.localPosition 		= new Vector3(0, 0, 0);
			objProgressIcon.transform.localScale			= new Vector3(1, 1, 1);

		}
		
		public void RefreshHeadIcon()
		{
			if(objProgressIcon != null)
			{
				UIHeadtypeCtrl headCtrl = objProgressIcon.GetComponent<UIHeadtypeCtrl>();
				if(headCtrl != null)
				{
					headCtrl.RefreshInfo();
				}
			}
		}

		/// <summary>
		/// Maps a level to its position anchor, including levelchapterpos6; e.g. 105 gives chapter
		/// 5, slot 5, levelchapterpos6[5]. Chapters above 5 return null.
		/// </summary>
		private GameObject GetLevelMonther(int iLevel)
		{
			GameObject objLevel = null;
			int iChapterIndex = iLevel / iChapterSize;
			int iLevelIndex = iLevel % iChapterSize;
			
			switch(iChapterIndex)
			{
				case 0:
					objLevel = levelchapterpos1[iLevelIndex];
					break;
				case 1:
					objLevel = levelchapterpos2[iLevelIndex];
					break;
				case 2:
					objLevel = levelchapterpos3[iLevelIndex];
					break;
				case 3:
					objLevel = levelchapterpos4[iLevelIndex];
					break;
				case 4:
					objLevel = levelchapterpos5[iLevelIndex];
					break;
				case 5:
					objLevel = levelchapterpos6[iLevelIndex];
					break;
			}
			return objLevel;
		}

		public IEnumerator AdjuseScrollOffset(int iLevel)
		{
			yield return new WaitForEndOfFrame();
			
			if(scrollBarCtl != null)
			{
				scrollBarCtl.AdjustBarValue(iLevel);
			}
		}
		
		/// <summary>
		/// A pending reopen request opens the prepare window after 0.1 s and clears the flag; the
		/// UILibao check is scheduled either way.
		/// </summary>
		public void IfOpenCurChallengeLevel()
		{	
			if(CxSingleton<BattleMgr>.Instance.bReOpenCurLevel)
			{
				StartCoroutine("ChallengeLevel");
				CxSingleton<BattleMgr>.Instance.bReOpenCurLevel = false;
			}
			StartCoroutine("CheckIfShowLibao");
		}

		/// <summary>
		/// After three or more consecutive failures, the UILibao window opens and the counter
		/// resets, so it shows once per streak.
		/// </summary>
		private IEnumerator CheckIfShowLibao()
		{
			yield return new WaitForSeconds(0.2f);
			
			if(CxSingleton<PlayerInfo>.Instance.iFailedContinute >= 3)
			{
				Window wdLibao					= CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.UILibao, (int)UILibao.UIFromWhere.UILevelMap);
				wdLibao.style					= WindowActionStyle.None;
				wdLibao.Open();
				
				CxSingleton<PlayerInfo>.Instance.iFailedContinute = 0;
			}
		}
		
		private IEnumerator ChallengeLevel()
		{
			yield return new WaitForSeconds(0.1f);
			Window wdLevelPrepare					= CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelPrepare, (int) UILevelPrepare.UIFromWhere.UILevelMap);
			wdLevelPrepare.style					= WindowActionStyle.None;
			wdLevelPrepare.Open();
		}
	}
}
