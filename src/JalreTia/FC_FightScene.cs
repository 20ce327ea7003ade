/*
 * Drives one board cell's look from a shared CellInfo and runs the battle scene's start-up
 * countdown. CellControl keeps the CellInfo passed to InitInfo and redraws from its color, number,
 * state and attribute by toggling child objects, swapping sprites, tweening scale or spawning
 * particles. It reports clicks and timed disappearances back to MainPageControl by iIndex.
 * FightScene sets the start state on Awake, then each frame either shows a used add-time prop for
 * fTimeShowUse seconds or shows the target and counts fTimeToStart down to StartGame. InitInfo
 * must run before the draw, Delete and copy methods, which dereference cellinfo unchecked.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
	public class CellControl : MonoBehaviour
	{
		/// <summary>
		/// Held by reference, so state and attribute writes made here are seen by every other
		/// holder of the same CellInfo.
		/// </summary>
		private CellInfo cellinfo;

		public GameObject objCellColor;
		public GameObject objCellNumber1;
		public GameObject objCellNumber2;
		public GameObject objCellNumber3;
		public GameObject objCellWaikuang;
		public GameObject objCellSelected;
		public GameObject objCellMain;
		public GameObject objGuid;
		public GameObject objGuidFinger;
		public GameObject objGuidQuan;

		/// <summary>
		/// Cached once in Awake; DrawColor does nothing while it is null.
		/// </summary>
		private SpriteRenderer spriteClr;
		public  Sprite spriteRed;
		public  Sprite spriteGreen;
		public  Sprite spriteBlue;
		public  Sprite spriteRainbow;

		[HideInInspector]
		public MainPageControl monther;

		[HideInInspector]
		public int iIndex;

		/// <summary>
		/// Particle for the upgrade or rainbow attribute, parented to this cell so it follows it
		/// and is destroyed by the Delete methods.
		/// </summary>
		private GameObject objAttrParticle;

		/// <summary>
		/// Set by the first DrawAttrituble call; later calls return at once, so a cell's shake,
		/// timer or particle starts at most once even though StartCellNormal calls DrawAttrituble
		/// again.
		/// </summary>
		private bool bDoAttrAction = false;

		void Awake ()
		{
			if(objCellColor != null)
			{
				spriteClr = objCellColor.GetComponent<SpriteRenderer>();
				if(spriteClr == null)
				{
					Debug.LogError("找不到颜色精灵！");
				}
			}
			else
			{
				Debug.LogError("找不到颜色物体");
			}
		}

		void Start ()
		{

		}

		void Update ()
		{
		}

		void DrawNumber (ECellNumber cellnumber)
		{
			if(objCellNumber1 == null || objCellNumber2 == null || objCellNumber3 == null)
			{
				return;
			}

			// All three are hidden first so at most one number shows; Null and unknown values
			// leave all hidden.
			objCellNumber1.SetActive(false);
			objCellNumber2.SetActive(false);
			objCellNumber3.SetActive(false);

			switch(cellnumber)
			{
			case ECellNumber.ECell_Number_Null:

				break;

			case ECellNumber.ECell_Number_one:
				objCellNumber1.SetActive(true);
				break;

			case ECellNumber.ECell_Number_two:
				objCellNumber2.SetActive(true);
				break;

			case ECellNumber.ECell_Number_star:
				objCellNumber3.SetActive(true);
				break;

			default:
				break;
			}
		}

		void DrawColor(ECellColor cellcolor)
		{
			if(spriteClr == null)
			{
				return;
			}

			// The color object is shown even for Null, which keeps whatever sprite it had before.
			NGUITools.SetActive(objCellColor,true);
			switch(cellcolor)
			{
			case ECellColor.ECell_Color_Null:

				break;
				
			case ECellColor.ECell_Color_Red:
				spriteClr.sprite = spriteRed;

				break;
				
			case ECellColor.ECell_Color_Green:
				spriteClr.sprite = spriteGreen;

				break;
				
			case ECellColor.ECell_Color_Blue:
				spriteClr.sprite = spriteBlue;

				break;
				
			default:
				break;
			}
		}

		void DrawState(ECellState cellState)
		{
			ChangeCellState(cellState);
		}

		void ChangeCellState(ECellState stateSender )
		{
			if(cellinfo == null || objCellSelected == null || objCellMain == null)
			{
				return;
			}

			// Birthing does not write cellstate; it becomes Normal in BirthEnd once the one-second
			// grow from scale 0 ends.
			switch(stateSender)
			{
			case ECellState.ECell_Null:

				break;

			case ECellState.ECell_Birthing:
			{
				gameObject.transform.localScale = new Vector3(0,0,1);
				// iTween calls BirthEnd by name on this object, so the method name must match the
				// "oncomplete" string.
				iTween.ScaleTo(gameObject,iTween.Hash(
					"scale",new Vector3(1,1,1),
					"time",1f,
					"oncomplete","BirthEnd",
					"oncompletetarget",gameObject));
			}
				break;

			case ECellState.ECell_Normal:
				cellinfo.cellstate = ECellState.ECell_Normal;

				objCellSelected.SetActive(false);

				// Reset to 1 before ScaleFrom, so the cell pops from 1.2 back to 1 over 0.5 s
				// instead of keeping the 1.2 left by Selected.
				gameObject.transform.localScale = new Vector3(1f,1f,1);

				iTween.ScaleFrom(gameObject,new Vector3(1.2f,1.2f,1),0.5f);
				
				break;

			case ECellState.ECell_Selected:
				cellinfo.cellstate = ECellState.ECell_Selected;

				// Selection grows the cell to 1.2 and its frame to 1.1 at once, with no tween.
				objCellSelected.transform.localScale = new Vector3(1.1f,1.1f,1);
				objCellSelected.SetActive(true);

				gameObject.transform.localScale = new Vector3(1.2f,1.2f,1);
				
				break;
				
			case ECellState.ECell_Sharking:
				
				break;

			default:
				break;
			}
		}

		void BirthEnd()
		{
			if(cellinfo != null)
			{
				cellinfo.cellstate = ECellState.ECell_Normal;
				// Draws number and color and plays the Normal pop; the attribute is not redrawn
				// because StartCellBirth already set bDoAttrAction.
				StartCellNormal();
			}
		}

		/*创建一个空白的消除框*/
		void DoDisappearAction()
		{
			// Only replaces the cell while playing; if the game is paused when the five-second
			// timer fires, the call is dropped and not retried.
			if(monther != null && BattleMgr.Instance.GetGameState() == EGameState.EGameState_playing)
			{
				monther.ReCreateCellByDisappear(this);
			}
		}

		void DeleteDisappearAttr()
		{
			if(cellinfo.cellattri == ECellAttribute.ECell_Attr_Disappear)
			{
				// Cancels the pending five-second replacement and then stops the shake by the
				// "celldisappear" name given in DrawAttrituble.
				CancelInvoke("DoDisappearAction");

				cellinfo.cellattri = ECellAttribute.ECell_Attr_Null;

				iTween.StopByName(gameObject,"celldisappear");
			}
		}

		void DeleteUpgradeAttr()
		{
			if(cellinfo.cellattri == ECellAttribute.ECell_Attr_Upgrade)
			{
				if(objAttrParticle != null)
				{
					Destroy(objAttrParticle);
				}

				cellinfo.cellattri = ECellAttribute.ECell_Attr_Null;
			}
		}

		void DeleteRainbowAttr()
		{
			if(cellinfo.cellattri == ECellAttribute.ECell_Attr_Rainbow)
			{
				if(objAttrParticle != null)
				{
					Destroy(objAttrParticle);
				}

				cellinfo.cellattri = ECellAttribute.ECell_Attr_Null;
			}
		}

		void OnDestroy()
		{
			// Stops any pending DoDisappearAction so a destroyed cell never asks for its
			// replacement.
			CancelInvoke();
		}

		public void SetLiMianDefault()
		{
			if(objCellColor != null)
			{
				SpriteRenderer _spriteRender = objCellColor.GetComponent <SpriteRenderer>();
				if(_spriteRender != null)
				{
					// Moves the color sprite to the Default layer at order 0 and hides
					// objCellWaikuang.
					_spriteRender.sortingLayerName = "Default";
					_spriteRender.sortingOrder = 0;
				}
			}

			if(objCellWaikuang != null)
			{
				NGUITools.SetActive(objCellWaikuang.gameObject,false);
			}
		}

		public void OnTouchClick()
		{
			if(monther != null)
			{
				// While a guide step is active only the two guided indexes reach OnCellClick;
				// other taps are ignored but still close the finger.
				if(PlayerGuide.Instance.CurrentStep != null)
				{
					if(iIndex == PlayerGuide.Instance.iIndex_1 || iIndex == PlayerGuide.Instance.iIndex_2)
					{
						monther.OnCellClick(iIndex);
					}
				}
				else
				{
					monther.OnCellClick(iIndex);
				}

				CloseCellGuiderFinger();
			}
		}

		public void InitInfo(CellInfo infoSender)
		{
			if(infoSender != null)
			{
				cellinfo = infoSender;
			}
		}

		public void StartCellBirth()
		{
			// Number and color are not drawn here; they appear when BirthEnd calls
			// StartCellNormal.
			DrawAttrituble();

			DrawState(cellinfo.cellstate);

		}

		public void StartCellNormal()
		{
			// Rainbow cells skip number and color because DrawAttrituble shows the rainbow sprite
			// instead.
			if(cellinfo.cellattri != ECellAttribute.ECell_Attr_Rainbow)
			{
				DrawNumber(cellinfo.cellnumber);
				
				DrawColor(cellinfo.cellcolor);
			}

			DrawAttrituble();
			
			DrawState(cellinfo.cellstate);

		}

		public void DrawAttrituble()
		{
			if(bDoAttrAction)
			{
				return ;
			}

			switch(cellinfo.cellattri)
			{
			case ECellAttribute.ECell_Attr_Null:
				
				break;
				
			case ECellAttribute.ECell_Attr_Disappear:
				iTween.ShakePosition(gameObject,new Vector3(0.025f,0.025f,0f),10,"celldisappear");
				// The cell shakes and, after 5 seconds, asks MainPageControl to replace it unless
				// DeleteDisappearAttr cancels first.
				Invoke("DoDisappearAction",5);
				
				break;
				
			case ECellAttribute.ECell_Attr_Upgrade:
				objAttrParticle = StaticParticleMgr.Instance.PlayParticle(EParticleType.EParticle_cell_upgrade,gameObject.transform.position);
				// Parented so the particle moves with the cell, e.g. through the birth scale-up.
				objAttrParticle.transform.parent = gameObject.transform;

				break;
				
			case ECellAttribute.ECell_Attr_Rainbow:
				objAttrParticle = StaticParticleMgr.Instance.PlayParticle(EParticleType.EParticle_cell_rainbow,gameObject.transform.position);
				objAttrParticle.transform.parent = gameObject.transform;

				if(spriteClr != null)
				{
					NGUITools.SetActive(objCellColor,true);
					// Replaces any red, green or blue sprite, so a rainbow cell shows no color of
					// its own.
					spriteClr.sprite = spriteRainbow;
				}

				break;
				
			default:
				break;
			}

			bDoAttrAction = true;
		}

		public void SetSelectedState(bool bState)
		{
			if(bState)
			{
				DrawState(ECellState.ECell_Selected);
			}
			else
			{
				DrawState(ECellState.ECell_Normal);
			}
		}

		public ECellColor GetCellColor()
		{
			if(cellinfo != null)
			{
				return cellinfo.cellcolor;
			}

			return ECellColor.ECell_Color_Null;
		}

		public ECellNumber GetCellNumber()
		{
			if(cellinfo != null)
			{
				return cellinfo.cellnumber;
			}

			return ECellNumber.ECell_Number_Null;
		}

		public ECellState GetCellState()
		{
			if(cellinfo != null)
			{
				return cellinfo.cellstate;
			}

			return  ECellState.ECell_Null;
		}

		public bool IfCellSelected()
		{
			if(cellinfo != null)
			{
				return cellinfo.cellstate == ECellState.ECell_Selected;
			}

			return false;
		}

		public void RemoveAllCellAttr()
		{
			DeleteDisappearAttr();
			DeleteUpgradeAttr();
			DeleteRainbowAttr();
		}

		public void UpGrade()
		{
			// Steps one to two to star; star and Null are left unchanged and not redrawn.
			if(cellinfo != null)
			{
				if(cellinfo.cellnumber == ECellNumber.ECell_Number_one)
				{
					cellinfo.cellnumber = ECellNumber.ECell_Number_two;
					cellinfo.cellstate = ECellState.ECell_Normal;

					// Forcing Normal makes StartCellNormal redraw the new number and play the pop.
					StartCellNormal();
				}
				else if(cellinfo.cellnumber == ECellNumber.ECell_Number_two)
				{
					cellinfo.cellnumber = ECellNumber.ECell_Number_star;
					cellinfo.cellstate = ECellState.ECell_Normal;
					
					StartCellNormal();
				}

			}
		}

		public ECellAttribute GetCellAttribute()
		{
			if(cellinfo != null)
			{
				return cellinfo.cellattri;
			}
			
			return ECellAttribute.ECell_Attr_Null;
		}

		public void SetCellAttribute(ECellAttribute cellattr)
		{
			if(cellinfo != null)
			{
				cellinfo.cellattri = cellattr;
			}
		}

		public void CopyCellInfo(CellInfo info)
		{
			if(info != null)
			{
				// Only color and number are copied; state and attribute stay, and nothing is
				// redrawn.
				cellinfo.cellcolor = info.cellcolor;
				cellinfo.cellnumber = info.cellnumber;
			}
		}

		public CellInfo GetCellInfo()
		{
			return cellinfo;
		}

		public void OpenCellGuiderFinger()
		{
			if(objGuid != null)
			{
				NGUITools.SetActive(objGuid,true);

				// Both the finger and the ring pulse from 1.2 in a ping-pong loop, the ring 0.1 s
				// behind the finger.
				iTween.ScaleFrom(objGuidFinger,iTween.Hash("scale",new Vector3(1.2f,1.2f,1.2f),
				                                "easeType",iTween.EaseType.easeInCubic,"time",1.5f,
				                                "loopType","pingPong"));

				iTween.ScaleFrom(objGuidQuan,iTween.Hash("scale",new Vector3(1.2f,1.2f,1.2f),
				                                         "easeType",iTween.EaseType.easeInCubic,"time",1.5f,
				                                         "loopType","pingPong","delay",0.1f));

			}
		}

		public void CloseCellGuiderFinger()
		{
			if(objGuid != null)
			{
				// Only hides objGuid; the looping tweens on its children are not stopped.
				NGUITools.SetActive(objGuid,false);
			}
		}
	}



	/// <summary>
	/// Plain data shared between CellControl and its owner; CellControl both reads and writes these
	/// fields.
	/// </summary>
	public class CellInfo
	{
		//是否产生了NCF
		public bool bNCFCell = false;

		//状态
		public ECellState cellstate;

		//三种颜色  红、蓝、绿
		public ECellColor cellcolor;

		//不同数字可升级，星星不可升级，两者不可互相升级
		public ECellNumber cellnumber;

		//属性
		public ECellAttribute cellattri;
	}

	public class FightScene : MonoBehaviour
	{
		public MainPageControl mainPageControl;
		public BattleAudioControl audioControl;
		/// <summary>
		/// Seconds counted down in Update after the target is shown; never reset, so with the
		/// defaults StartGame follows 3 s later, or about 5 s when the add-time prop is shown
		/// first.
		/// </summary>
		public float fTimeToStart = 3.0f;
		/// <summary>
		/// Seconds the add-time prop banner stays before its window closes and the target countdown
		/// begins.
		/// </summary>
		public float fTimeShowUse = 2.0f;

		public bool bUsedProp;
		public bool bShowTime;
		/// <summary>
		/// bShowTime and bShowPropUse make the target and prop displays open once instead of every
		/// frame.
		/// </summary>
		public bool bShowPropUse;

		void Awake ()
		{
			// Setting the start state here, before Start and Update, makes the countdown branch
			// run from the first frame.
			BattleMgr.Instance.SetGameState(EGameState.EGameState_start);
			Window window = WindowManager.Instance.OpenNewWindow(WindowType.BattleFightShow);
			window.style = WindowActionStyle.None;
			window.Open();
		}

		void Start ()
		{
			Invoke("PlayIdleAnimation",0.2f);

			// Read once; Update clears it when the prop banner time runs out so control passes to
			// the countdown.
			bUsedProp = BattleMgr.Instance.IfPlayerUseSomeProp();

			//talkingdata统计战斗开始
			TalkingdataMission();
		}

		void Update ()
		{
			if(BattleMgr.Instance.GetGameState() == EGameState.EGameState_start)
			{
				if(bUsedProp && BattleMgr.Instance.IfUsedPropByType(EGamePropType.Prop_addtime))
				{
					if(!bShowPropUse)
					{
						mainPageControl.ShowUseProp(EGamePropType.Prop_addtime);
						bShowPropUse = true;
					}

					fTimeShowUse -= Time.deltaTime;
					if(fTimeShowUse < 0)
					{
						WindowManager.Instance.CloseWindow(WindowType.BattleDisplayprops);
						bUsedProp = false;
					}
					
				}
				else
				{
					if(!bShowTime)
					{
						mainPageControl.ShowTarget();
						bShowTime = true;
					}

					fTimeToStart -= Time.deltaTime;
					
					// StartGame runs on each frame in which the state is still start and the timer
					// is below zero.
					if(fTimeToStart < 0)
					{
						//开始游戏
						StartGame();
					}
				}
			}
			
			if (Application.platform == RuntimePlatform.Android) 
			{
				// On Android, Escape or Home goes straight to the pause logic in
				// OnApplicationQuit.
				if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Home)) 
				{
					OnApplicationQuit ();
				}
			}
		}

		void OnApplicationQuit()
		{
			// Pausing is skipped during the start countdown and after the battle has ended.
			if(BattleMgr.Instance.GetGameState() != EGameState.EGameState_start && BattleMgr.Instance.GetGameState() != EGameState.EGameState_end)
			{
				BattleMgr.Instance.SetGameState(EGameState.EGameState_pause);
				Window window = WindowManager.Instance.OpenNewWindow(WindowType.Main_GamePause,Window.Modal);
				window.style = WindowActionStyle.None;
				window.Open();				
			}

		}

		void TalkingdataMission()
		{
			// Level ids are one-based, e.g. iCurChaLevel 0 reports "level:1".
			TDGAMission.OnBegin("level:" + (BattleMgr.Instance.iCurChaLevel + 1));
		}

		void StartGame()
		{
			if(mainPageControl != null)
			{
				// Prop flags are handed to mainPageControl before the show-time window opens, so
				// it sees them when the battle starts.
				if(BattleMgr.Instance.IfUsedPropByType(EGamePropType.Prop_warmplace))
				{
					mainPageControl.bUseBirthProp = true;
				}

				if(BattleMgr.Instance.IfUsedPropByType(EGamePropType.Prop_badman))
				{
					mainPageControl.bUseBadMan = true;
				}

				// The battle result is cleared at each start so values from an earlier battle do
				// not carry over.
				BattleMgr.Instance.ClearBattleResultByStart();

				Window window = WindowManager.Instance.OpenNewWindow(WindowType.BattleShowTime);
				window.style = WindowActionStyle.None;
				window.Open();

				UIShowTime showTime = window.gameObject.GetComponent<UIShowTime>();
				if(showTime != null)
				{
					showTime.RefreshInfo(mainPageControl,audioControl);
				}
			}
		}

		void PlayIdleAnimation()
		{
			if(mainPageControl != null)
			{
				mainPageControl.PlayIdleAnimation();
			}
		}
	}
}
