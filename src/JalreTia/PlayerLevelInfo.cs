/*
 * Tracks per-level star ratings, best scores and the highest unlocked level, all stored in
 * ObscuredPrefs. InitLevelInfo must run first. It creates zeroed keys on the very first game, then
 * fills a 101-slot cache with levels 0 to 99 at their own index and the special level 9999 at
 * index 100. SaveLvPassInfo writes a finished level back and advances the unlock counter. That
 * counter also unlocks props in PlayerInfo and tells BattleMgr whether a new level was reached.
 */
namespace JalreTia {
  using CodeStage.AntiCheat.ObscuredTypes;
  using UnityEngine;

  public class PlayerLevelInfo : EvvaRo.CxSingleton<PlayerLevelInfo>
  {
    private const string strHeadLevel_star = "lv_star_";
    private const string strHeadLevel_maxscroe = "lv_maxscore";
    private const int iMaxlevel = 100;
    /// <summary>
    /// Slots 0 to 99 hold the levels of the same number and slot 100 holds level 9999; null until
    /// InitLevelInfo.
    /// </summary>
    private LevelInfocell[] arrayLevelInfo;
    private int _iMaxLvOpen;
    private bool bFirstGame = true;

    private void CreateLevelInfo()
    {
      for (int i = 0; i < iMaxlevel; i++)
      {
        ObscuredPrefs.SetInt(strHeadLevel_star + i, 0);
        ObscuredPrefs.SetInt(strHeadLevel_maxscroe + i, 0);
      }
      // These keys equal the prefixes plus 9999, so SetLevelInfo reaches the same keys for level
      // 9999.
      ObscuredPrefs.SetInt("lv_star_9999", 0);
      ObscuredPrefs.SetInt("lv_maxscore9999", 0);
      Debug.Log("玩家关卡信息创建完成");
    }

    private void ReadPlayerLocalLevelInfo()
    {
      if (this.arrayLevelInfo != null)
      {
        for (int i = 0; i < iMaxlevel; i++)
        {
          int iStar = ObscuredPrefs.GetInt(strHeadLevel_star + i, 0);
          int iScore = ObscuredPrefs.GetInt(strHeadLevel_maxscroe + i, 0);
          LevelInfocell cell = new LevelInfocell();
          cell.iLevel = i;
          cell.levelstar = (MelsaNo.ELevelEvaluate) iStar;
          cell.iMaxScore = iScore;
          this.arrayLevelInfo[i] = cell;
        }
        int iSpecialStar = ObscuredPrefs.GetInt("lv_star_9999", 0);
        int iSpecialScore = ObscuredPrefs.GetInt("lv_maxscore9999", 0);
        LevelInfocell specialCell = new LevelInfocell();
        specialCell.iLevel = 9999;
        specialCell.levelstar = (MelsaNo.ELevelEvaluate) iSpecialStar;
        specialCell.iMaxScore = iSpecialScore;
        this.arrayLevelInfo[iMaxlevel] = specialCell;
      }
    }

    /// <summary>
    /// The firstGame key is 0 only before the first run; that run sets it to 1 and resets the
    /// unlock counter to 0.
    /// </summary>
    private void IfFirstPlayGame()
    {
      int iFirstGame = ObscuredPrefs.GetInt("firstGame", 0);
      if (iFirstGame == 0)
      {
        this.bFirstGame = true;
        ObscuredPrefs.SetInt("firstGame", 1);
        ObscuredPrefs.SetInt("maxLvOpen", 0);
      }
      else
      {
        this.bFirstGame = false;
      }
    }

    private int GetMaxLvOpen()
    {
      return ObscuredPrefs.GetInt("maxLvOpen", 0);
    }

    /// <summary>
    /// A level below the current counter is a replay and leaves it unchanged; a level at or above
    /// it sets the counter to that level plus one. Clearing level 5 with counter 5 gives 6, which
    /// unlocks Prop_addtime, and 7, 11 and 13 unlock the other three props. The counter is saved
    /// either way.
    /// </summary>
    private void SetMaxLvOpen(int iMax)
    {
      if (iMax < this._iMaxLvOpen)
      {
        EvvaRo.CxSingleton<BattleMgr>.Instance.bBrokeCurLevel = false;
      }
      else
      {
        this._iMaxLvOpen = iMax + 1;
        EvvaRo.CxSingleton<BattleMgr>.Instance.bBrokeCurLevel = true;
      }
      ObscuredPrefs.SetInt("maxLvOpen", this._iMaxLvOpen);
      if (this._iMaxLvOpen == 6)
      {
        EvvaRo.CxSingleton<PlayerInfo>.Instance.SetPropLockInfo(MelsaNo.EGamePropType.Prop_addtime, true);
      }
      else if (this._iMaxLvOpen == 7)
      {
        EvvaRo.CxSingleton<PlayerInfo>.Instance.SetPropLockInfo(MelsaNo.EGamePropType.Prop_perfectend, true);
      }
      else if (this._iMaxLvOpen == 11)
      {
        EvvaRo.CxSingleton<PlayerInfo>.Instance.SetPropLockInfo(MelsaNo.EGamePropType.Prop_warmplace, true);
      }
      else if (this._iMaxLvOpen == 13)
      {
        EvvaRo.CxSingleton<PlayerInfo>.Instance.SetPropLockInfo(MelsaNo.EGamePropType.Prop_badman, true);
      }
    }

    /// <summary>
    /// Stars are only raised, never lowered, while the score key takes iMaxScore as given. Only
    /// storage changes; the cache keeps what InitLevelInfo read.
    /// </summary>
    private void SetLevelInfo(LevelInfocell infocell)
    {
      if (infocell != null)
      {
        int iStar = ObscuredPrefs.GetInt(strHeadLevel_star + infocell.iLevel, 0);
        if (iStar < ((int) infocell.levelstar))
        {
          ObscuredPrefs.SetInt(strHeadLevel_star + infocell.iLevel, (int) infocell.levelstar);
        }
        ObscuredPrefs.SetInt(strHeadLevel_maxscroe + infocell.iLevel, infocell.iMaxScore);
      }
    }

    public void InitLevelInfo()
    {
      this.IfFirstPlayGame();
      this.arrayLevelInfo = new LevelInfocell[101];
      if (this.bFirstGame)
      {
        this.CreateLevelInfo();
      }
      this.ReadPlayerLocalLevelInfo();
      this._iMaxLvOpen = this.GetMaxLvOpen();
    }

    public void SaveLvPassInfo(LevelInfocell infocell)
    {
      if (infocell != null)
      {
        this.SetLevelInfo(infocell);
        // Level 9999 is above iMaxlevel, so it is saved without moving the unlock counter.
        if (infocell.iLevel <= iMaxlevel)
        {
          this.SetMaxLvOpen(infocell.iLevel);
        }
      }
    }

    /// <summary>
    /// Returns null for indexes outside 0 to 99 other than 9999, and throws if InitLevelInfo has
    /// not run, since the array is still null.
    /// </summary>
    public LevelInfocell GetLevelInfoByIndex(int iIndex)
    {
      if (iIndex == 9999)
      {
        return this.arrayLevelInfo[iMaxlevel];
      }
      if ((iIndex >= 0) && (iIndex < iMaxlevel))
      {
        return this.arrayLevelInfo[iIndex];
      }
      return null;
    }

    public int iMaxLvOpen
    {
      get
      {
        return this._iMaxLvOpen;
      }
    }
  }
}
/// <summary>
/// Plain record of one level: its number, star rating and best score.
/// </summary>
public class LevelInfocell
{
  public int iLevel;
  public MelsaNo.ELevelEvaluate levelstar;
  public int iMaxScore;
}
