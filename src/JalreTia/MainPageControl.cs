/*
 * Runs a sixteen-slot merge board: it builds a cell in each slot, handles click pairs that merge
 * equal cells into higher ones, and refills emptied slots. StartGame first turns the level config
 * into per-mille thresholds and only then starts the CreateCells coroutine, which builds one cell
 * per frame from those thresholds or from a fixed level layout. Clicks flow through OnCellClick,
 * CompareCells, the rainbow and upgrade checks, and then SuccessGrade or ClickError. A merged cell
 * is removed by ReCreateCell and born again, either at once or through a timed helper that
 * UpdateBirthList polls every frame. All steps share arrayCell (indexed like arrayPoss), the
 * current selection and the error lock, and DoPerfectAction runs the end-of-level upgrade, star
 * bombs and result window on timers.
 */
using UnityEngine;
using MelsaNo;
using EvvaRo;
using System.Collections;
using System.Collections.Generic;

namespace JalreTia{
	
	public class MainPageControl : MonoBehaviour {
		private const int iMax = 16;
		private const int ManualWidth = 255;
		private const int ManualHeight = 454;
		private const float fManualPer = 0.8f;
		private const int iMaxStarBirth = 6;//一开始出现几颗星星
		private const int iMaxBadManAct = 32;//超级 多坏蛋 还能出现几个坏蛋
		/// <summary>
		/// Height-to-width ratio at or below which SetMainPageScale enlarges the control panel.
		/// </summary>
		private const float fMinPer = 1.5f;
		
		private UIBattleCtrl battleCtrl;
		/// <summary>
		/// Pending rebirths: each helper counts down for one slot, and UpdateBirthList creates that
		/// slot's cell once the helper reports it can.
		/// </summary>
		private List<CellBirthHelper> listCellBirthCtl = new List<CellBirthHelper>();
		/// <summary>
		/// Delay in seconds given to each new birth helper by ReCreateCell.
		/// </summary>
		private float fTimeToBirth = 1.0f;
		public float fErrorTime = 0.5f;
		public AllOpenBgdMove allOpen;
		[HideInInspector]
		public FightScene fightScene;
		
		[HideInInspector]
		private int iBadManPer = 75;
		public Sprite spriteGreen ;
		public Sprite spriteNormal;
		SpriteRenderer spriteRender;
		public GameObject objCellPrf;
		/// <summary>
		/// One control per slot, with the same index as arrayPoss. A slot keeps its old, destroyed
		/// control until its rebirth replaces it.
		/// </summary>
		private CellControl[] arrayCell;
		/// <summary>
		/// First cell of a click pair. It is null while nothing is selected.
		/// </summary>
		private CellControl cellCurrentControl;
		public Transform[] arrayPoss;
		
		/// <summary>
		/// Scratch array for AttrActionCellUpgade. It holds -1 or a slot index and is reset on
		/// every call.
		/// </summary>
		private int[] arrayCanUpgrade = new int[iMax];
		
		/// <summary>
		/// Set for fErrorTime seconds after a mismatched pair; OnCellClick ignores all clicks while
		/// it is set.
		/// </summary>
		private bool bErroring = false;
		[HideInInspector]
		public bool bUseBirthProp = false;
		//三个颜色的出生几率
		private int iBirthRed = 333;
		/// <summary>
		/// Cumulative thresholds on the 1 to 999 roll: values up to iBirthRed give red, up to
		/// iBirthGreen give green, and the rest give blue. The defaults split the roll into near
		/// thirds.
		/// </summary>
		private int iBirthGreen = 666;
		// 星星在开始场景出现的位置
		private int[] starBirthArray;
		// 使用第二个道具 坏蛋
		[HideInInspector]
		public bool bUseBadMan = false;
		/// <summary>
		/// Counts the stars made by the bad-man prop, which stops at iMaxBadManAct.
		/// </summary>
		private int iCurBadManAct =0;
		
		public Transform tran_nihong_blue;
		public Transform tran_nihong_red;
		public Transform tran_nihong_green;
		
		public Transform tran_full_fire_1;
		public Transform tran_full_fire_2;
		public Transform tran_full_ice_1;
		public Transform tran_full_timeup;
		public GameObject objCtrlPanel;
		
		// attr 的几率
		[HideInInspector]
		public int iDisappearBrthPer=0;
		[HideInInspector]
		public int ibDisappearCellBrth =0;
		[HideInInspector]
		public int iUpgradeBrthPer =0;
		[HideInInspector]
		public int iUpgradebowBrth =0;
		[HideInInspector]
		public int iRainbowBrthPer =0;
		[HideInInspector]
		public int iRainbowBrth =0;


		void Awake(){
			// Scaling is done in Awake so the panel has its size before any cell is placed.
			SetMainPageScale();
			arrayCell = new CellControl[iMax];
		}
		
		public void PlayIdleAnimation(){
			if(battleCtrl != null)
				battleCtrl.PlayIdleAnimation();
		}
		
		/// <summary>
		/// Linear search of starBirthArray. The caller must make sure the array was filled, because
		/// it is only set when the birth prop is in use.
		/// </summary>
		private bool IfEqualCellIndex(int iIndex){
			bool bSender = false;
			for(int i = 0; i < starBirthArray.Length; i++){
				if(starBirthArray[i] == iIndex){
					
					bSender = true;
					break;
				}
			}
			
			return bSender;
		}
		
		private void SetMainPageScale()
		{
			// For example, 768x1024 gives 1.33, which is at or below 1.5, so the panel is scaled
			// to 490. 1080x1920 gives 1.78 and is left alone.
			float fRtoP = (float) Screen.height / (float) Screen.width;
			if(fRtoP <= fMinPer && objCtrlPanel != null)
			{
				objCtrlPanel.transform.localScale = new Vector3(490,490,1);
			}
		}
		
		void Update(){
			// Rebirth timers are advanced from the frame loop, so cells removed mid-game come back
			// without any other call.
			UpdateBirthList();
		}
		
		private CellInfo TestFunc(){
			CellInfo info = new CellInfo();
			info.cellcolor = ECellColor.ECell_Color_Green;
			info.cellnumber = ECellNumber.ECell_Number_star;
			info.cellstate = ECellState.ECell_Normal;
			
			return info;
		}
		
		IEnumerator CreateCells(){

			// A non-null layout for the current level fixes the number, color and attribute of all
			// sixteen slots; otherwise every slot starts as a one with a random color.
			LevelBirthInfo birthinfo = StaticLevelBirthInfo.Instance.GetLevelBirthInfoByIndex(CxSingleton<BattleMgr>.Instance.iCurChaLevel);

			if(birthinfo != null){
				for(int i=0;i<iMax;i++){

					ECellNumber number = birthinfo.arrayLevel[i].number;
					ECellColor color = birthinfo.arrayLevel[i].color;

					// Any plain yield value makes the coroutine wait one frame, so the board fills
					// one cell per frame and the guide is told of the start only after the last
					// slot.
					yield return 1;
					CreateCellByIndex(i,true,number,color,birthinfo.arrayLevel[i].attr);
					if(i==iMax-1){
						PlayerGuide.Instance.OnBattleStart(CxSingleton<BattleMgr>.Instance.iCurChaLevel);
					}
				}
				
			}else{
				// starBirthArray is filled only when the birth prop is active, and only then is it
				// read: the cells at its six slots start as stars.
				RomdomStarCell();

				for(int i=0;i<iMax;i++){
					ECellNumber number = ECellNumber.ECell_Number_one;
					if(bUseBirthProp && IfEqualCellIndex(i))
					{	
						number = ECellNumber.ECell_Number_star;
					}
						
					yield return 0;
					CreateCellByIndex(i,true,number);
					if(i==iMax-1){
						PlayerGuide.Instance.OnBattleStart(CxSingleton<BattleMgr>.Instance.iCurChaLevel);
					}
				}
			}
		}
		/// <summary>
		/// 随机,开始场景是星星出现的位置
		/// </summary>
		private void RomdomStarCell()
		{
			if(bUseBirthProp)
			{
				// Picks iMaxStarBirth slot indices from iMax through the shared helper. These are
				// the slots that start as stars.
				starBirthArray = PublicFunction.getRandoms(iMaxStarBirth,iMax);
			}
		}
		/// <summary>
		/// Creates the cell by index.
		/// </summary>
		/// <param name="iIndex">I index.</param>
		/// <param name="bDirectBirth">If set to <c>true</c> b direct birth.</param>
		/// <param name="number">Number.</param>
		/// <param name="color">Color.</param>
		private void CreateCellByIndex(int iIndex,bool bDirectBirth,ECellNumber number,ECellColor color,ECellAttribute attr){
			// Out-of-range indices are ignored, so nothing is created for them.
			if(iIndex >= 0 && iIndex < iMax){
				GameObject objSender = Instantiate(objCellPrf, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				if(objSender != null){
					// The cell is parented to its slot transform, so shaking or hiding a slot also
					// moves or hides its cell.
					objSender.transform.parent = arrayPoss[iIndex].transform;
					objSender.transform.position = CalulatePosition(iIndex);
					CellControl controlSender = objSender.GetComponent<CellControl>();
					if(controlSender != null){
						// A null color means the color is rolled by GetRandomColor; any other
						// color is kept as given.
						if(color == ECellColor.ECell_Color_Null){
							controlSender.InitInfo(GetNextCellInfo(bDirectBirth,number));
						}else{
							controlSender.InitInfo(GetNextCellInfo(bDirectBirth,number,color));
						}
						controlSender.monther = this;
						controlSender.iIndex = iIndex;
						// Replaces the slot's entry, which may still hold a destroyed control from
						// ReCreateCell.
						arrayCell[iIndex] = controlSender;
						if(attr != ECellAttribute.ECell_Attr_Null)
						{
							controlSender.SetCellAttribute(attr);
						}
						// Cells from the initial fill, and stars made by the bad-man prop, skip
						// the birth animation. Refilled slots play it and stay unclickable until
						// it ends.
						if(bDirectBirth || controlSender.GetCellInfo().bNCFCell){
							controlSender.StartCellNormal();
						}else{
							controlSender.StartCellBirth();
						}
						if(controlSender.GetCellInfo().bNCFCell){
							StaticParticleMgr.Instance.PlayParticle(EParticleType.EParticle_NCF_birth,arrayPoss[controlSender.iIndex].position,5 );
						}

					}
				}
			}
		}
		/// <summary>
		/// Creates the cell by index.
		/// </summary>
		/// <param name="iIndex">I index.</param>
		/// <param name="bDirectBirth">If set to <c>true</c> b direct birth.</param>
		/// <param name="number">Number.</param>
		/// <param name="color">Color.</param>
		private void CreateCellByIndex(int iIndex,bool bDirectBirth,ECellNumber number,ECellColor color){
			// Convenience overloads: no attribute, then also a random color.
			CreateCellByIndex(iIndex,bDirectBirth,number, color,ECellAttribute.ECell_Attr_Null);
		}
		private void CreateCellByIndex(int iIndex,bool bDirectBirth,ECellNumber number){
			CreateCellByIndex(iIndex,bDirectBirth,number,ECellColor.ECell_Color_Null);
		}
		
		private Vector3 CalulatePosition(int iSender){
			// Falls back to the world origin when the slot array or that slot is missing.
			if(arrayPoss != null){
				if(arrayPoss[iSender] != null){
					return arrayPoss[iSender].transform.position;
				}
			}
			return Vector3.zero;
		}
		
		private void UpdateBirthList(){
			// First pass ticks every helper; second pass acts on the finished ones.
			for(int i=0;i<listCellBirthCtl.Count;i++){
				if(listCellBirthCtl[i] != null){
					listCellBirthCtl[i].Update();
				}
			}
			
			// Walks backwards so that RemoveAt does not shift entries that have not been checked
			// yet.
			for(int i=listCellBirthCtl.Count-1;i>=0;i--){
				if(listCellBirthCtl[i] != null && listCellBirthCtl[i].bCanDo){
					// A refilled slot always starts as a one, born with the birth animation.
					CreateCellByIndex(listCellBirthCtl[i].iIndex,false,ECellNumber.ECell_Number_one);
					listCellBirthCtl.RemoveAt(i);
				}
			}
		}
		
		private void DestroyAll(){
			for(int i=0;i<iMax;i++){
				if(arrayCell[i].gameObject != null){
					arrayCell[i].gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Ons the cell click.
		/// </summary>
		/// <param name="iIndex">I index.</param>
		public void OnCellClick(int iIndex){
			// Clicks count only while playing or guiding, and never during the error lock.
			if(bErroring)return;
			if(CxSingleton<BattleMgr>.Instance.GetGameState() == EGameState.EGameState_playing 
				|| CxSingleton<BattleMgr>.Instance.GetGameState() == EGameState.EGameState_guiding){
				// An empty slot or a cell still being born cannot be selected.
				if(arrayCell[iIndex] == null
					||arrayCell[iIndex].GetCellState() == ECellState.ECell_Birthing){
					return; // 出生中. 不要点
				}
				
				// A first click selects the cell. Clicking the same cell again deselects it.
				// Clicking another cell selects it and compares the pair; in every case of a pair
				// the selection is cleared afterwards.
				if(cellCurrentControl == null){
					if(arrayCell[iIndex] != null){
						cellCurrentControl = arrayCell[iIndex];
						cellCurrentControl.SetSelectedState(true);
						StaticSoundMgr.Instance.PlaySoundEffect(ESoundType.ESound_cellclick_on);
						PlayerGuide.Instance.OnBattleCellClick(iIndex,cellCurrentControl.IfCellSelected());
					}
				}else{
					if(cellCurrentControl.iIndex == iIndex){
						cellCurrentControl.SetSelectedState(false);
						StaticSoundMgr.Instance.PlaySoundEffect(ESoundType.ESound_cellclick_off);
						PlayerGuide.Instance.OnBattleCellClick(iIndex,cellCurrentControl.IfCellSelected());
						cellCurrentControl = null;
					}else{
						arrayCell[iIndex].SetSelectedState(true);
						PlayerGuide.Instance.OnBattleCellClick(iIndex,arrayCell[iIndex].IfCellSelected());
						CompareCells(cellCurrentControl,arrayCell[iIndex]);
						cellCurrentControl = null;
						StaticSoundMgr.Instance.PlaySoundEffect(ESoundType.ESound_cellclick_on);
					}
				}
			}
		}
		/// <summary>
		/// 晃动 所有格子
		/// </summary>
		public void ShockAllCell()
		{
			for(int i=0;i<iMax;i++){
				
				// Shakes the slot transforms rather than the cells, so the cells move with their
				// parents.
				iTween.ShakePosition(arrayPoss[i].gameObject,new Vector3(0.025f, 0.025f, 0.000f), 20f);
			}
		}

		/// <summary>
		/// 获取颜色
		/// </summary>
		/// <returns>The random color.</returns>
		private int GetRandomColor()
		{
			int iSender = 0;
			
			// Random.Range with ints excludes the upper bound, so the roll is 1 to 999. Because it
			// is never 0, a zero red threshold gives no red at all.
			int iRandom = Random.Range(1,1000);
			if(IfValueInArea(iRandom,0, iBirthRed))
			{
				iSender =(int) ECellColor.ECell_Color_Red;
			}
			else if(IfValueInArea(iRandom,iBirthRed, iBirthGreen))
			{
				iSender =(int) ECellColor.ECell_Color_Green;
				
			}
			else
			{
				iSender=(int) ECellColor.ECell_Color_Blue;
			}
			return iSender;
		}
		/// <summary>
		/// 获取格子的 attr 是什么.
		/// </summary>
		/// <returns>The randow attr.</returns>
		private int GetRandowAttr()
		{
			int iSender = 0;
			
			// Same 1 to 999 roll against the cumulative bands. For example, disappear 0.05,
			// upgrade 0.10 and rainbow 0.02 give bands 1-50, 51-150 and 151-170. A roll in a band
			// whose count is used up, or above 170, returns 0.
			int iRandom = Random.Range(1,1000);
			if(IfValueInArea(iRandom,0, iDisappearBrthPer))
			{
				//消失格子
				if(ibDisappearCellBrth>0){
					iSender =(int) ECellAttribute.ECell_Attr_Disappear;
					ibDisappearCellBrth--;
				}
				
			}
			else if(IfValueInArea(iRandom,iDisappearBrthPer, iUpgradeBrthPer))
			{
				//升级格子
				if(iUpgradebowBrth>0){
					iSender =(int) ECellAttribute.ECell_Attr_Upgrade;
					iUpgradebowBrth--;
				}
				
			}
			else if(IfValueInArea(iRandom,iUpgradeBrthPer, iRainbowBrthPer))
			{
				//彩虹嘎爪
				if(iRainbowBrth>0){
					iSender =(int) ECellAttribute.ECell_Attr_Rainbow;
					iRainbowBrth--;
				}
			}
			return iSender;
		}
		
		private void InitThreeColorBirthPer(){
			iBirthRed =(int)( CxSingleton<BattleMgr>.Instance.levelconfig.fRedCellBirthPer * 1000);
			iBirthGreen = (int)( CxSingleton<BattleMgr>.Instance.levelconfig.fGreenCellBirthPer * 1000);
			// Green becomes cumulative. For example, red 0.3 and green 0.5 give 300 and 800, so
			// rolls 1-300 are red, 301-800 green and 801-999 blue.
			iBirthGreen+= iBirthRed;
		}
		/// <summary>
		/// Gets the next cell info.
		/// </summary>
		/// <returns>The next cell info.</returns>
		/// <param name="bDirect">If set to <c>true</c> b direct.</param>
		/// <param name="number">Number.</param>
		private CellInfo GetNextCellInfo(bool bDirect,ECellNumber number){
			int iRandomColor = GetRandomColor();
			
			return GetNextCellInfo(bDirect,number,(ECellColor)iRandomColor);
		}
		
		private CellInfo GetNextCellInfo(bool bDirect,ECellNumber number,ECellColor color){
			CellInfo infoSender = new CellInfo();
			infoSender.cellcolor = color;

			ECellNumber numberOrigin= number;
			//返回 BadMan
			ECellNumber numberResult = GetResultBadMan(number);
			if(numberOrigin != ECellNumber.ECell_Number_star 
				&& numberResult== ECellNumber.ECell_Number_star)
			{
				infoSender.bNCFCell = true;
			}
			infoSender.cellnumber = numberResult;
			
			// Direct cells start Normal and others start Birthing, though CreateCellByIndex starts
			// bNCFCell cells as normal anyway.
			if(bDirect){
				infoSender.cellstate = ECellState.ECell_Normal;
			}else{
				infoSender.cellstate = ECellState.ECell_Birthing;
			}
			
			// Each call spends one attribute from the level's remaining counts when the roll lands
			// in a band, so the attribute budget is shared by the initial fill and all refills.
			int iRandomAttr = GetRandowAttr();
			
			infoSender.cellattri = (ECellAttribute)iRandomAttr;
			return infoSender;
		}
		
		
		
		
		
		private bool IfValueInArea(int iValue,int iStart,int iEnd)
		{
			bool bSender = false;
			// A reversed interval is only logged. The test below can never succeed for it, so the
			// result is false.
			if (iStart > iEnd)
			{
				Debug.LogError("区间 错误！");
			}
			
			// Equal bounds match just that value; otherwise the interval is (iStart, iEnd], which
			// keeps neighbouring cumulative bands from overlapping.
			if(iStart == iEnd)
			{
				if(iValue == iStart)
				{
					bSender = true;
				}
			}
			else
			{
				if(iValue <= iEnd && iValue > iStart)
				{
					bSender = true;
				}
			}
			
			
			return bSender;
		}
		
		private ECellNumber GetResultBadMan(ECellNumber number)
		{
			// At most iMaxBadManAct cells are changed per game; each change plays the time-added
			// sound.
			if(bUseBadMan && iCurBadManAct < iMaxBadManAct)
			{
				int iRandom = Random.Range(1,1000);
				if(iRandom <= iBadManPer)
				{
					iCurBadManAct++;
					number = ECellNumber.ECell_Number_star;
					StaticSoundMgr.Instance.PlaySoundEffect(ESoundType.ESound_timeadded);
				}
			}
			return number;
		}
		
		private void CompareCells(CellControl cellOne,CellControl cellTwo){
			if(cellOne != null && cellTwo != null){
				bool bSenderRainbow = false;
				// The rainbow check can end the move by itself, when both cells are rainbows. When
				// only one is a rainbow, it copies the other cell so the equality tests below
				// pass.
				bool bCanDo = CheckAttrRainbow(ref cellOne,ref cellTwo, ref bSenderRainbow);
				if(!bCanDo)return;
				
				// A merge needs the same color and the same number; anything else is an error.
				if(cellOne.GetCellColor() != cellTwo.GetCellColor()){
					ClickError(cellOne,cellTwo);
					
				}else if(cellOne.GetCellNumber() != cellTwo.GetCellNumber()){
					ClickError(cellOne,cellTwo);
				}else{
					// 和升级格子 合成.
					CheckAttrUpgrade(cellOne,cellTwo);
					SuccessGrade(cellOne,cellTwo,bSenderRainbow);
				}
			}
		}

		/// <summary>
		/// 有tttr Rainbow 编码复杂
		/// </summary>
		/// <returns><c>true</c>, if attr rainbow was checked, <c>false</c> otherwise.</returns>
		/// <param name="cellOne">Cell one.</param>
		/// <param name="cellTwo">Cell two.</param>
		/// <param name="bSender">If set to <c>true</c> a rainbow cell is involved.</param>
		private bool CheckAttrRainbow(ref CellControl cellOne,ref CellControl cellTwo,ref bool bSender)
		{
			bool bSenderCanDo = false;
			if(cellOne != null && cellTwo != null)
			{
				bool bIsOneRainbow = false;
				if(cellOne.GetCellAttribute() == ECellAttribute.ECell_Attr_Rainbow)
				{
					// cell one is Rainbow.
					bIsOneRainbow = true;
					bSender = true;
				}
				
				bool bIsTwoRainbow = false;
				if(cellTwo.GetCellAttribute() == ECellAttribute.ECell_Attr_Rainbow)
				{
					bIsTwoRainbow = true;
					bSender = true;
				}
				
				// The ref parameters are never reassigned, so the two cells are changed only
				// through their own methods.
				if(!bIsOneRainbow && !bIsTwoRainbow)
				{
					// normal will be "can do" directly.
				 	bSenderCanDo = true;
				}
				else if(bIsOneRainbow && bIsTwoRainbow) 
				{
					// Two rainbows clear both cells, play all three animal effects and score 500.
					// Returning false keeps CompareCells from treating them as a normal pair.
					bSenderCanDo = false;
					ReCreateCell(cellOne);
					ReCreateCell(cellTwo);
					battleCtrl.animalCtl_red.PlayAnimalEffect();
					battleCtrl.animalCtl_green.PlayAnimalEffect();
					battleCtrl.animalCtl_blue.PlayAnimalEffect();
					battleCtrl.AddScore(500);
					battleCtrl.FuseUpGrade(true, cellTwo.iIndex);
					PlayHeChengParticle(cellTwo,false);
				}
				else if(bIsOneRainbow)
				{
					bSenderCanDo = true;
					// The rainbow cell takes the other cell's info, so the two now match on color
					// and number.
					cellOne.CopyCellInfo(cellTwo.GetCellInfo());
				}
				else
				{
					bSenderCanDo = true;
					cellTwo.CopyCellInfo(cellOne.GetCellInfo());
				}
			}
			
			return bSenderCanDo;
		}
		
		
		/// <summary>
		/// Checks the attr upgrade.
		/// </summary>
		/// <param name="cellOne">Cell one.</param>
		/// <param name="cellTwo">Cell two.</param>
		private void CheckAttrUpgrade(CellControl cellOne,CellControl cellTwo)
		{
			if(cellOne != null && cellTwo != null)
			{
				
				bool bIsOneUpgrade=false;
				if(cellOne.GetCellAttribute() == ECellAttribute.ECell_Attr_Upgrade)
				{
					// cell one is Upgrade.
					bIsOneUpgrade = true;
				}
				
				bool bIsTwoUpgrade = false;
				if(cellTwo.GetCellAttribute() == ECellAttribute.ECell_Attr_Upgrade)
				{
					bIsTwoUpgrade = true;
				}
				
				
				if(!bIsOneUpgrade && !bIsTwoUpgrade)
				{
					// Neither cell carries Upgrade, so no other cell changes.
					return;
				}
				else if(bIsOneUpgrade && bIsTwoUpgrade) 
				{
					//判断道具升级效果
					AttrActionCellUpgade(cellOne, cellTwo, true);
				}
				else
				{
					//判断道具升级效果
					AttrActionCellUpgade(cellOne, cellTwo, false);
				}
			}
			
		}
		
		//属性 升级
		private void AttrActionCellUpgade(CellControl cellOne, CellControl cellTwo, bool bFullScreen)
		{
			//全版面升级特效 : 遍历4*4个cell，除开两个合成的cell和星星cell，其余升级
			for(int i=0 ; i < iMax ; i++)
			{
				arrayCanUpgrade[i] = -1;
			}
			//计数3个cell升级
			int iCanUpgradeTimes = 3;
			//如果是全屏升级，设置数目
			if(bFullScreen)
			{
				// Both cells carrying Upgrade lifts the cap from 3 to every eligible cell on the
				// board.
				iCanUpgradeTimes = iMax;
			}
		
			//得到可以升级的格子的下标数组
			for(int i=0 ; i < iMax ; i++)
			{
				// Excludes empty slots (a removed cell waiting to be born again), the two merging
				// cells, stars (already top level), cells still being born and rainbows.
				if(arrayCell[i] != null && arrayCell[i] != cellOne && arrayCell[i] != cellTwo &&
				   arrayCell[i].GetCellNumber() != ECellNumber.ECell_Number_star &&
				   arrayCell[i].GetCellState() != ECellState.ECell_Birthing && 
				   arrayCell[i].GetCellAttribute() != ECellAttribute.ECell_Attr_Rainbow)
				{
					arrayCanUpgrade[i] = i;
				}
			}
			
			//打乱下标数组
			arrayCanUpgrade = PublicFunction.getRandomArray(arrayCanUpgrade);
			
			//遍历下标数组，前3个升级
			for(int i=0 ; i < arrayCanUpgrade.Length ; i++)
			{
				if(arrayCanUpgrade[i] != -1)
				{
					arrayCell[arrayCanUpgrade[i]].UpGrade();
					//播放升级特效
					PlayParticle(EParticleType.EParticle_2_to_star,arrayCell[arrayCanUpgrade[i]]);
					StaticSoundMgr.Instance.PlaySoundEffect(ESoundType.ESound_Star_Levelup);
					iCanUpgradeTimes--;
				}
				
				// Stops once the cap is spent. With fewer eligible cells than the cap, all of them
				// are upgraded.
				if(iCanUpgradeTimes <= 0 ) break;
			}
		}
		
		private void ClickError(CellControl cellOne,CellControl cellTwo){
			if(cellOne && cellTwo){
				// The lock and the shake both last fErrorTime, so no new click lands while the
				// cells are still shaking.
				DoErrorAction();
				StaticSoundMgr.Instance.PlaySoundEffect(ESoundType.ESound_cellsfx_invalid_move);

				iTween.ShakePosition(cellOne.gameObject, new Vector3(0.1f, 0.1f, 0.0f), fErrorTime);
				iTween.ShakePosition(cellTwo.gameObject, new Vector3(0.1f, 0.1f, 0.0f), fErrorTime);
				cellOne.SetSelectedState(false);
				cellTwo.SetSelectedState(false);
				
				// A wrong pair also resets the combo kept by battleCtrl.
				battleCtrl.BrokeLianji();
			}
		}
		
		private void DoErrorAction(){
			bErroring = true;
			Invoke("ErrorActionEnd",fErrorTime);
		}
		
		private void ErrorActionEnd(){
			bErroring = false;
		}
		
		/// <summary>
		/// 第二个 cell 变成  升级. 
		/// </summary>
		/// <param name="cellTwo">Cell two.</param>
		
		private void SuccessGrade(CellControl cellOne,CellControl cellTwo, bool bSenderRainbow){
			if(cellOne && cellTwo){
				// The second clicked cell decides the result. Ones and twos are kept and upgraded
				// in place while the first cell is replaced; stars clear both cells.
				ECellNumber number = cellTwo.GetCellNumber();
				switch(number){
				case ECellNumber.ECell_Number_Null:
					break;
				case ECellNumber.ECell_Number_one:
					ReCreateCell(cellOne);
					cellTwo.RemoveAllCellAttr();
					cellTwo.UpGrade();
					PlayHeChengParticle(cellTwo,bSenderRainbow);

					battleCtrl.FuseUpGrade(true, cellOne.iIndex);
					// Merging ones scores 50 and merging twos scores 150.
					battleCtrl.AddScore(50);
					break;
				case ECellNumber.ECell_Number_two:
					ReCreateCell(cellOne);
					cellTwo.RemoveAllCellAttr();
					cellTwo.UpGrade();
					PlayHeChengParticle(cellTwo,bSenderRainbow);

					battleCtrl.FuseUpGrade(true, cellOne.iIndex);
					battleCtrl.AddScore(150);
					break;
				case ECellNumber.ECell_Number_star:
					// The first cell's color picks the animal and particle. That color is still
					// readable after ReCreateCell, because Unity destroys objects only at the end
					// of the frame.
					if(cellOne.GetCellColor() == ECellColor.ECell_Color_Blue){
						battleCtrl.animalCtl_blue.PlayAnimalEffect();
						PlayParticle(EParticleType.EParticle_hecheng_blue,cellTwo);
					}else if(cellOne.GetCellColor() == ECellColor.ECell_Color_Red){
						battleCtrl.animalCtl_red.PlayAnimalEffect();
						PlayParticle(EParticleType.EParticle_hecheng_red,cellTwo);
					}else if(cellOne.GetCellColor() == ECellColor.ECell_Color_Green){
						battleCtrl.animalCtl_green.PlayAnimalEffect();
						PlayParticle(EParticleType.EParticle_hecheng_green,cellTwo);
					}
					ReCreateCell(cellOne);
					ReCreateCell(cellTwo);

					battleCtrl.FuseUpGrade(true, cellTwo.iIndex);
					battleCtrl.AddScore(500);
					// Called twice, once for each star in the pair.
					battleCtrl.DestroyStar(cellOne.GetCellColor());
					battleCtrl.DestroyStar(cellOne.GetCellColor());
					break;
				}
			}
		}
		/// <summary>
		/// 根据几率播放相应特效.
		/// </summary>
		/// <param name="cell">Cell.</param>
		/// <param name="bSenderRainbow">If set to <c>true</c> b sender rainbow.</param>
		private void PlayHeChengParticle(CellControl cell, bool bSenderRainbow)
		{
			if(bSenderRainbow)
			{
				PlayParticle(EParticleType.EParticle_hecheng_raibow,cell);
			}
			else
			{
				// Above a combo of 39 the particle stays at the ex40 level.
				if(battleCtrl.iCurrentLianji <3)
				{
					//0 - 2
					PlayParticle(EParticleType.EParticle_hecheng,cell);
				}
				else if(battleCtrl.iCurrentLianji<10)
				{
					//3 - 9
					PlayParticle(EParticleType.EParticle_hecheng_ex,cell);
				}
				else if(battleCtrl.iCurrentLianji<20)
				{
					//10 - 19
					PlayParticle(EParticleType.EParticle_hecheng_ex10,cell);
				}	
				else if(battleCtrl.iCurrentLianji<30)
				{
					//20 - 29
					PlayParticle(EParticleType.EParticle_hecheng_ex20,cell);
				}
				else if(battleCtrl.iCurrentLianji<40)
				{
					//30 - 39
					PlayParticle(EParticleType.EParticle_hecheng_ex30,cell);
				}
				else
				{
					//40 - N
					PlayParticle(EParticleType.EParticle_hecheng_ex40,cell);
				}
			}
		}
		/// <summary>
		/// Plaies the particle.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="cell">Cell.</param>
		private void PlayParticle(EParticleType type,CellControl cell){
			if(cell != null){
				// The particle plays at the slot position, which stays valid even after the cell
				// itself is destroyed.
				StaticParticleMgr.Instance.PlayParticle(type,arrayPoss[cell.iIndex].position,5f);
			}
		}
		
		/// <summary>
		/// Res the create cell.
		/// </summary>
		/// <param name="control">Control.</param>
		private void ReCreateCell(CellControl control){
			
			if(control != null){
				int index = control.iIndex;
				// Before removal, Classics and Rank modes fly a score particle from the slot.
				// Destroystars mode flies a star-box particle only for star cells, and only when
				// that effect is enabled.
				if(battleCtrl.battleType == EBattleScenePassType.BSPT_Classics || battleCtrl.battleType == EBattleScenePassType.BSPT_Rank)
				{
					if(battleCtrl.scorePtlFly != null)
					{
					 	battleCtrl.scorePtlFly.CreateFlyParticle(index,battleCtrl);
					}
				}else if(battleCtrl.battleType == EBattleScenePassType.BSPT_Destroystars){
					if(control.GetCellNumber()  == ECellNumber.ECell_Number_star
						&& battleCtrl.starboxPtlFly.enabled)
					{
					battleCtrl.starboxPtlFly.CreateFlyParticle(index,battleCtrl,control.GetCellColor());
					}
				}
				Destroy(control.gameObject);
				// While the green animal effect is active, the slot gets a one at once with no
				// birth delay. Otherwise a helper is queued for UpdateBirthList.
				if(battleCtrl.animalCtl_green.bEffect){
					// 正常生衣 合成 另一个格子 1 -> 2
					CreateCellByIndex(index,true,ECellNumber.ECell_Number_one);
				}else{
					// 消除格子，将被生成
					CellBirthHelper helper = new CellBirthHelper();
					helper.fTimeLeft= fTimeToBirth;
					helper.iIndex = index;
					listCellBirthCtl.Add(helper);
				}
			}
		}
		
		/// <summary>
		/// Res the create cell by disappear.
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void ReCreateCellByDisappear(CellControl sender){
			// Entry point for a cell that removes itself; it goes through the same
			// remove-and-refill path as a merge.
			if(sender != null){
				ReCreateCell(sender);
			}
		}
		
		public void ShowTarget(){
			// The target is shown 0.1 seconds later through Invoke, by method name.
			Invoke("DelayToShowTarget",0.1f);
		}
		
		private void DelayToShowTarget(){
			if(battleCtrl != null){
				battleCtrl.ShowTarget();
			}
		}
		
		public void ShowUseProp(EGamePropType type){
			if(battleCtrl != null){
				battleCtrl.ShowUseProp(type);
			}
		}
		
		public Transform GetCellPosByIndex(int iIndex){
			// No bounds check: an index outside the slot array throws.
			return arrayPoss[iIndex];
		}
		
		public GameObject GetCellControlByIndex(int iIndex)
		{
			// Returns null for a slot that is empty or waiting to be refilled.
			if(arrayCell[iIndex] != null)
			{
				return arrayCell[iIndex].gameObject;
			}
			return null;
		}
		
		public void SetAllOpenAction(bool bOpen)
		{
			if(allOpen != null){
				allOpen.SetAllOpenAction(bOpen);
			}
		}
		
		public Transform GetAnimalRedEffectPos()
		{
			return tran_nihong_red;
		}
		
		public Transform GetAnimalBlueEffectPos()
		{
			return tran_nihong_blue;
		}
		
		public Transform GetAnimalGreenEffectPos()
		{
			return tran_nihong_green;
		}
		
		public Transform GetEffectPosFullFire1()
		{
			return tran_full_fire_1;
		}
		
		public Transform GetEffectPosFullFire2()
		{
			return tran_full_fire_2;
		}
		
		public Transform GetEffectPosFullIce()
		{
			return tran_full_ice_1;
		}
		
		public Transform GetEffectPosTimeUp()
		{
			return tran_full_timeup;
		}
		public void ShowYoumiAD() 
		{	
			// Calls the Java method showSpot on the current Android activity. Start fetches the
			// activity, so nothing happens before Start has run.
			if(jc != null && jo !=null){
				jo.Call("showSpot");
			}
		}
		AndroidJavaClass jc;
		AndroidJavaObject jo ;

		void Start()
		{	
			// The Android activity handle is taken through UnityPlayer.currentActivity.
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// battleCtrl is found by its tag; StartGame and most merge paths dereference it
			// without a null check.
			if(battleCtrl == null)
			{
				GameObject objBattleCtrl = GameObject.FindGameObjectWithTag("UIBattleCtrl");
				if(objBattleCtrl != null)
				{
					battleCtrl = objBattleCtrl.GetComponent<UIBattleCtrl>();
				}
			}
			if(fightScene == null)
			{
				GameObject objCamera = GameObject.FindGameObjectWithTag("MainCamera");
				if(objCamera != null)
				{
					fightScene = objCamera.GetComponent<FightScene>();
				}
			}
		}

		public void StartGame()
		{
			// Thresholds must be set before the coroutine starts, because the first cells roll
			// against them.
			InitThreeColorBirthPer();
			InitCellAttrPer();
			// Started by name, so the same string also identifies it to StopCoroutine.
			StartCoroutine ("CreateCells");
			
			battleCtrl.StartGame();
		}
		
		void InitCellAttrPer()
		{
			// A disabled feature keeps its rate and count at 0, which makes its band empty.
			if(CxSingleton<BattleMgr>.Instance.levelconfig.bDisappearCell)
			{
				//消失格子出生率
				iDisappearBrthPer = (int)(CxSingleton<BattleMgr>.Instance.levelconfig.fDisaCellBrthPer*1000);
				//消失格子数
				ibDisappearCellBrth = CxSingleton<BattleMgr>.Instance.levelconfig.iDisaCellBrth;

			}
			
			if(CxSingleton<BattleMgr>.Instance.levelconfig.bUpgradeCell)
			{
				//升级格子出生率
				iUpgradeBrthPer = (int)(CxSingleton<BattleMgr>.Instance.levelconfig.fUpgdCellBrthPer*1000);
				//升级格子数
				iUpgradebowBrth = CxSingleton<BattleMgr>.Instance.levelconfig.iUpgdCellBrth;
			}
			
			
			if(CxSingleton<BattleMgr>.Instance.levelconfig.bRainbow)
			{
				//彩虹格子出生率
				iRainbowBrthPer = (int)(CxSingleton<BattleMgr>.Instance.levelconfig.fRainbowBrthPer*1000);
				//彩虹格子数
				iRainbowBrth = CxSingleton<BattleMgr>.Instance.levelconfig.iRainbowBrth;
			}
			
			// Makes the attribute bands cumulative, matching the order of the tests in
			// GetRandowAttr.
			iUpgradeBrthPer+=iDisappearBrthPer;
			iRainbowBrthPer+=iUpgradeBrthPer;
		}

		/// <summary>
		/// 更改 main page 状态.
		/// </summary>
		/// <param name="bGreen">If set to <c>true</c> b green.</param>
		public void ChangeMainpageSprite(bool bGreen)
		{
			// The renderer is looked up on first use and cached.
			if(spriteRender == null)
			{
				spriteRender = gameObject.GetComponent<SpriteRenderer>();
			}

			if(bGreen)
			{
				if(spriteRender != null && spriteGreen != null)
				{
					spriteRender.sprite = spriteGreen;
				}
			}
			else
			{
				if(spriteRender != null && spriteNormal != null)
				{
					spriteRender.sprite = spriteNormal;
				}
			}

		}
		
		public void AddBattleTime(float fTime)
		{
			battleCtrl.AddBattleTime(fTime);
		}
		
		public void DoPerfectAction()
		{
			ShowUseProp(EGamePropType.Prop_perfectend);
			// The whole sequence runs on timers: the board upgrade at 1 second, then the star
			// bombs at 2 seconds.
			Invoke("DoPropPerfectend",1f);
			Invoke("DoStarBombAction",2f);
		}
		
		private void DoPropPerfectend()
		{
			// Ones are upgraded before twos, so a cell that UpGrade moves from one to two is
			// caught again by the second pass in the same call.
			for(int i=0;i<iMax;i++){
				if(arrayCell[i].GetCellNumber() == ECellNumber.ECell_Number_one){
					arrayCell[i].UpGrade();
				}
			}
			for(int i=0;i<iMax;i++){
				if(arrayCell[i].GetCellNumber() == ECellNumber.ECell_Number_two){
					arrayCell[i].UpGrade();
					PlayParticle(EParticleType.EParticle_2_to_star,arrayCell[i]);
					StaticSoundMgr.Instance.PlaySoundEffect(ESoundType.ESound_Star_Levelup);
				}
			}
		}
		
		public void DoStarBombAction()
		{
			float fTotalDelay = 0f;
			int iStarCount = 1;
			for(int i=0;i<iMax;i++){
				if(arrayCell[i].GetCellNumber() == ECellNumber.ECell_Number_star){
					// Each star gets a delay one step of 0.3 seconds later than the one before.
					// Every non-star slot is hidden at once.
					StartTaskStarBomb(iStarCount * 0.3f, arrayCell[i]);
					fTotalDelay += 0.3f;
					iStarCount++;
				}else{
					NGUITools.SetActive(arrayPoss[i].gameObject,false);
				}
			}
			// The result window opens 1 second after the last bomb. For example, four stars
			// explode at 0.3, 0.6, 0.9 and 1.2 seconds, fTotalDelay is 1.2, and the window opens
			// at 2.2 seconds.
			Invoke("ShowBattleSettle",fTotalDelay + 1f);
		}
		
		public void StartTaskStarBomb(float fDelayTime, CellControl cellSender)
		{
			Task task = new Task(TaskCDCallBack);
			task.param = cellSender;
			// The countdown and the interval both start at the delay, so the callback first fires
			// after fDelayTime seconds.
			task.fCurTime = task.fTimeInterval = fDelayTime;
			TaskExecutor.Instance.ScheduleTask(task);
		}
		
		private void TaskCDCallBack(object obj, int nLoop)
		{
			// The cell comes back through the task's param field, set in StartTaskStarBomb.
			CellControl cell = (CellControl)obj;
			if(cell != null){
				PlayParticle(EParticleType.EParticle_star_bomb,cell);
				NGUITools.SetActive(cell.gameObject,false);
				// Each exploding star scores 250, counts toward the destroyed-star total and sends
				// a score particle from its slot.
				battleCtrl.AddScore(250);
				battleCtrl.DestroyStar(cell.GetCellColor());
				StaticSoundMgr.Instance.PlaySoundEffect(ESoundType.ESound_Star_Bomb);
				battleCtrl.FuseUpGrade(true, cell.iIndex);
				battleCtrl.scorePtlFly.CreateFlyParticle(cell.iIndex,battleCtrl);
			}
		}
		
		///<summary>
		/// 关卡结束
		/// </summary>
		private void ShowBattleSettle()
		{
			// The result is saved before either window opens, and bPassLevel picks the success or
			// failure window.
			battleCtrl.SaveBattleResult();
			if(CxSingleton<BattleMgr>.Instance.bPassLevel)
			{
				
				//显示成功界面
				Window battleSettlewindow = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.BattleSettle, Window.Modal);
				battleSettlewindow.style = WindowActionStyle.None;
				battleSettlewindow.Open();

			}
			else
			{
				//显示失败界面
				Window battleSettlewindow = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.BattleSettle_failed, Window.Modal);
				battleSettlewindow.style = WindowActionStyle.None;
				battleSettlewindow.Open();
			}
		}

		private void DelayShowAd()
		{
			// Forwards to ShowYoumiAD, so the ad call can be scheduled by name with Invoke.
			ShowYoumiAD();
		}
	}
	
}
