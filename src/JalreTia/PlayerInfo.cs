/*
 * Keeps the player's persistent profile in one singleton: gold, diamonds, health, head image,
 * rank-battle count and per-type prop counts and unlock flags, and writes each of these to
 * ObscuredPrefs or PlayerPrefs when it changes. Currency and health load lazily through
 * InitBaseInfo the first time a getter runs. Prop entries load one type at a time into two
 * dictionaries the first time they are read. Health is capped at 30 and regenerates one point per
 * 300 seconds, counted from a stored yyyyMMddHHmmss timestamp that CalulateHealthAdd compares with
 * a supplied time. BuyItem applies a finished purchase by payment type and then shows the result
 * window, and the four events announce changes to health, gold, diamonds and props.
 */
namespace JalreTia {
  using CodeStage.AntiCheat.ObscuredTypes;
  using System;
  using System.Collections.Generic;
  using UnityEngine;

  public class PlayerInfo : EvvaRo.CxSingleton<PlayerInfo>, EvvaRo.IUnDestroyable
  {
    /// <summary>
    /// Storage keys are these prefixes followed by the enum name of the prop type, so each type has
    /// one count key and one lock key.
    /// </summary>
    private const string strHeadProp = "Prop_";
    private const string strHeadPropLock = "PropLock_";
    public bool bDailyAward;
    public bool bHavaShowRankDown;
    public int iFailedContinute;
    /// <summary>
    /// Count per prop type. A type gets an entry here, together with its propMapLock entry, only
    /// when GetPropInfo loads it, and the Add, Update and SetPropLockInfo methods ignore types not
    /// yet loaded.
    /// </summary>
    private Dictionary<MelsaNo.EGamePropType, int> propMap = new Dictionary<MelsaNo.EGamePropType, int>();
    private Dictionary<MelsaNo.EGamePropType, int> propMapLock = new Dictionary<MelsaNo.EGamePropType, int>();
    /// <summary>
    /// Bit mask set by ChangeFirstChargeTag: bit n-1 for the diamond_n pack, for n from 1 to 4.
    /// </summary>
    public uint ModuleRegFlag;
    public string strPlayerID = string.Empty;
    public int iBattleLeftTime;
    public int iCheckInLeftTime;
    /// <summary>
    /// Health, gold and diamonds hold 0 until InitBaseInfo reads them from storage; the getters run
    /// it on first use.
    /// </summary>
    private ObscuredInt iHealth = 0;
    private ObscuredInt iGold = 0;
    private ObscuredInt iDiamonld = 0;
    public string strPlayerName;
    public int iLastRankScore;
    public bool bLastBroken;
    public int iLocal_old;
    public int iLocal_new;
    public int iGloble_old;
    public int iGloble_new;
    private MelsaNo.EHeadType headType;
    public int iRankBattleTimes;
    private bool bInitBaseInfo;
    /// <summary>
    /// Seconds left until the next regenerated health point; RefreshHealthLeftTime counts it down
    /// and CalulateHealthAdd recomputes it.
    /// </summary>
    public int iAddHealthLeftTime;
    /// <summary>
    /// Lets CalulateHealthByLoginIn ask for internet time once per instance; CalulateHealthByBack
    /// has no such guard.
    /// </summary>
    private bool bDoCalulateHealth;
    private bool bHaveInitPropInfo;
    /// <summary>
    /// Each event starts with an empty handler, so invoking it works with no subscribers.
    /// </summary>
    public event OnHealthChanged healthChgEvent = delegate {
    };
    public event OnGoldChanged goldChgEvent = delegate {
    };
    public event OnDiamonldChanged diamonldChgEvent = delegate {
    };
    public event OnGamePropChanged gamePropChgEvent = delegate {
    };
    public bool bDoneShowGameTitle;
    public bool bFullHealthFight;

    public MelsaNo.EHeadType GetHeadType()
    {
      return this.headType;
    }

    public void SetHeadType(MelsaNo.EHeadType headTypeSender)
    {
      this.headType = headTypeSender;
      // The head type is stored as its int value and read back by InitBaseInfo, which defaults it
      // to 1.
      ObscuredPrefs.SetInt("PlayerHeadImg", (int) this.headType);
    }

    /// <summary>
    /// Zeroes the count and lock key of every good the mall manager lists; if that list is null
    /// nothing is written and the log line is skipped.
    /// </summary>
    private void CreatePropInfo()
    {
      List<EvvaRo.GoodBaseInfo> gameProps = EvvaRo.SingletonMono<EvvaRo.StaticMallMgr>.Instance.GetGameProps();
      if (gameProps != null)
      {
        foreach (EvvaRo.GoodBaseInfo prop in gameProps)
        {
          ObscuredPrefs.SetInt(strHeadProp + prop.type, 0);
          ObscuredPrefs.SetInt(strHeadPropLock + prop.type, 0);
        }
        Debug.Log("玩家本地信息创建完成!");
      }
    }

    private void GetAllPropInfo()
    {
      this.GetPropInfo(MelsaNo.EGamePropType.Prop_addtime);
      this.GetPropInfo(MelsaNo.EGamePropType.Prop_perfectend);
      this.GetPropInfo(MelsaNo.EGamePropType.Prop_warmplace);
      this.GetPropInfo(MelsaNo.EGamePropType.Prop_badman);
    }

    /// <summary>
    /// Dictionary.Add throws for a type already present, so callers reach this only when the type
    /// is missing. Both maps get the entry, so a type is in both or neither. Keys never written
    /// read as 0.
    /// </summary>
    private void GetPropInfo(MelsaNo.EGamePropType type)
    {
      this.CheckIfInitPropInfo();
      int iSender = ObscuredPrefs.GetInt(strHeadProp + type, 0);
      this.propMap.Add(type, iSender);
      int iLock = ObscuredPrefs.GetInt(strHeadPropLock + type, 0);
      this.propMapLock.Add(type, iLock);
    }

    /// <summary>
    /// On the first run ever, marked by firstInitProp being 0, the stored prop keys are zeroed
    /// before any are read; later runs and later calls only set the session flag.
    /// </summary>
    private void CheckIfInitPropInfo()
    {
      if (!this.bHaveInitPropInfo)
      {
        int iFirstInit = ObscuredPrefs.GetInt("firstInitProp", 0);
        if (iFirstInit == 0)
        {
          this.bHaveInitPropInfo = true;
          ObscuredPrefs.SetInt("firstInitProp", 1);
          this.CreatePropInfo();
        }
        else
        {
          this.bHaveInitPropInfo = true;
        }
      }
    }

    /// <summary>
    /// Persists the in-memory count and then notifies gamePropChgEvent, so listeners see the stored
    /// value.
    /// </summary>
    private void WriteDownPropInfoByType(MelsaNo.EGamePropType type)
    {
      ObscuredPrefs.SetInt(strHeadProp + type, this.propMap[type]);
      if (this.gamePropChgEvent != null)
      {
        this.gamePropChgEvent(type, this.propMap[type]);
      }
    }

    private void WriteDownPropLockInfo(MelsaNo.EGamePropType type)
    {
      ObscuredPrefs.SetInt(strHeadPropLock + type, this.propMapLock[type]);
    }

    /// <summary>
    /// Seeds defaults for keys that don't exist yet, then loads every value into the fields. New
    /// health starts full at 30 with its regen timestamp set to now, which gives CalulateHealthAdd
    /// a timestamp to parse. The rank-battle count uses plain PlayerPrefs, unlike the others.
    /// </summary>
    private void InitBaseInfo()
    {
      if (!ObscuredPrefs.HasKey("PlayerGold"))
      {
        ObscuredPrefs.SetInt("PlayerGold", 0);
      }
      if (!ObscuredPrefs.HasKey("PlayerHealth"))
      {
        ObscuredPrefs.SetInt("PlayerHealth", 30);
        this.SetPlayerAutoHealthTime(DateTime.Now);
      }
      if (!ObscuredPrefs.HasKey("PlayerDiamonld"))
      {
        ObscuredPrefs.SetInt("PlayerDiamonld", 0);
      }
      if (!ObscuredPrefs.HasKey("PlayerHeadImg"))
      {
        ObscuredPrefs.SetInt("PlayerHeadImg", 1);
      }
      if (!PlayerPrefs.HasKey("iRankBattleTimes"))
      {
        PlayerPrefs.SetInt("iRankBattleTimes", 0);
      }
      this.iHealth = ObscuredPrefs.GetInt("PlayerHealth", 0);
      this.iGold = ObscuredPrefs.GetInt("PlayerGold", 0);
      this.iDiamonld = ObscuredPrefs.GetInt("PlayerDiamonld", 0);
      this.headType = (MelsaNo.EHeadType) ObscuredPrefs.GetInt("PlayerHeadImg", 1);
      this.iRankBattleTimes = PlayerPrefs.GetInt("iRankBattleTimes", 0);
    }

    public void RefreshTodayRankBattleTimes()
    {
      if (!PlayerPrefs.HasKey("iRankBattleTimes"))
      {
        PlayerPrefs.SetInt("iRankBattleTimes", 0);
      }
      PlayerPrefs.SetInt("iRankBattleTimes", 0);
      this.iRankBattleTimes = PlayerPrefs.GetInt("iRankBattleTimes", 0);
    }

    public void TodayRankBattleTimesAdd()
    {
      // The count is written and read back, so the field matches the stored value.
      this.iRankBattleTimes++;
      PlayerPrefs.SetInt("iRankBattleTimes", this.iRankBattleTimes);
      this.iRankBattleTimes = PlayerPrefs.GetInt("iRankBattleTimes", 0);
    }

    public void InitPlayerId()
    {
      this.strPlayerID = ObscuredPrefs.GetString("id");
    }

    /// <summary>
    /// Loads the type on first request; a type whose keys were never written reads as 0 from
    /// storage.
    /// </summary>
    public int GetPropLockInfoByType(MelsaNo.EGamePropType type)
    {
      if (this.propMapLock.ContainsKey(type))
      {
        return this.propMapLock[type];
      }
      this.GetPropInfo(type);
      if (this.propMapLock.ContainsKey(type))
      {
        return this.propMapLock[type];
      }
      return 0;
    }

    /// <summary>
    /// Has no effect until the type is loaded, for example by GetPropLockInfoByType; stores 1 when
    /// open and 0 otherwise.
    /// </summary>
    public void SetPropLockInfo(MelsaNo.EGamePropType type, bool bOpen)
    {
      if (this.propMapLock.ContainsKey(type))
      {
        if (bOpen)
        {
          this.propMapLock[type] = 1;
        }
        else
        {
          this.propMapLock[type] = 0;
        }
        this.WriteDownPropLockInfo(type);
      }
    }

    public int GetPropNoByType(MelsaNo.EGamePropType type)
    {
      if (this.propMap.ContainsKey(type))
      {
        return this.propMap[type];
      }
      this.GetPropInfo(type);
      if (this.propMap.ContainsKey(type))
      {
        return this.propMap[type];
      }
      return 0;
    }

    /// <summary>
    /// The result is floored at 0: with 2 in stock and iNumber -5 the stored count becomes 0. Types
    /// not yet loaded are ignored.
    /// </summary>
    public void AddPropNumberByType(MelsaNo.EGamePropType type, int iNumber)
    {
      if (this.propMap.ContainsKey(type))
      {
        this.propMap[type] += iNumber;
        if (this.propMap[type] < 0)
        {
          this.propMap[type] = 0;
        }
        this.WriteDownPropInfoByType(type);
      }
    }

    /// <summary>
    /// Sets an absolute count, clamped below at 0, then persists it and fires gamePropChgEvent as
    /// AddPropNumberByType does.
    /// </summary>
    public void UpdatePropNumberByType(MelsaNo.EGamePropType type, int iNumber)
    {
      if (this.propMap.ContainsKey(type))
      {
        this.propMap[type] = iNumber;
        if (this.propMap[type] < 0)
        {
          this.propMap[type] = 0;
        }
        this.WriteDownPropInfoByType(type);
      }
    }

    /// <summary>
    /// The first call loads all base values via InitBaseInfo; later calls return the cached field.
    /// </summary>
    public int GetPlayerGoldNumber()
    {
      if (!this.bInitBaseInfo)
      {
        this.InitBaseInfo();
        this.bInitBaseInfo = true;
      }
      return this.iGold;
    }

    /// <summary>
    /// No floor is applied, so callers check the balance first, as BuyItem does. If no getter or
    /// InitInfo has run yet, iGold is still 0 and this overwrites the stored gold with iNumber.
    /// </summary>
    public void AddPlayerGoldNumber(int iNumber)
    {
      this.iGold += iNumber;
      ObscuredPrefs.SetInt("PlayerGold", this.iGold);
      if (this.goldChgEvent != null)
      {
        this.goldChgEvent(this.iGold);
      }
    }

    /// <summary>
    /// Counts down one step per call. On reaching 0 it adds one point (capped at 30), restarts at
    /// 300 and stamps the regen time. Returns -1 while health is 30 or more, else the steps left:
    /// with 1 left and health 20, a point is added and 300 is returned.
    /// </summary>
    public int RefreshHealthLeftTime()
    {
      this.iAddHealthLeftTime--;
      if (this.iAddHealthLeftTime <= 0)
      {
        this.AddPlayerHealth(1, false);
        this.iAddHealthLeftTime = 300;
        this.SetPlayerAutoHealthTime(DateTime.Now);
      }
      if (this.iHealth >= 30)
      {
        return -1;
      }
      return this.iAddHealthLeftTime;
    }

    public int GetPlayerHealth()
    {
      if (!this.bInitBaseInfo)
      {
        this.InitBaseInfo();
        this.bInitBaseInfo = true;
      }
      return this.iHealth;
    }

    /// <summary>
    /// Loads base values if needed, then asks BCGameHttp for internet time only on the first call
    /// per instance.
    /// </summary>
    public void CalulateHealthByLoginIn()
    {
      if (!this.bInitBaseInfo)
      {
        this.InitBaseInfo();
        this.bInitBaseInfo = true;
      }
      if (!this.bDoCalulateHealth)
      {
        EvvaRo.SingletonMono<BCNet.BCGameHttp>.Instance.GetInterNetTime();
        this.bDoCalulateHealth = true;
      }
    }

    public void CalulateHealthByBack()
    {
      EvvaRo.SingletonMono<BCNet.BCGameHttp>.Instance.GetInterNetTime();
    }

    /// <summary>
    /// With bCanOver false, a pool at 30 or more is left unchanged and the sum is capped at 30, so
    /// 28 plus 5 gives 30. With bCanOver true the sum may exceed 30. Either way the result is
    /// floored at 0, saved and announced.
    /// </summary>
    public void AddPlayerHealth(int iNumber, bool bCanOver)
    {
      if (!bCanOver)
      {
        if (this.iHealth >= 30)
        {
          return;
        }
        this.iHealth += iNumber;
        if (this.iHealth > 30)
        {
          this.iHealth = 30;
        }
      }
      else
      {
        this.iHealth += iNumber;
      }
      if (this.iHealth < 0)
      {
        this.iHealth = 0;
      }
      ObscuredPrefs.SetInt("PlayerHealth", this.iHealth);
      if (this.healthChgEvent != null)
      {
        this.healthChgEvent(this.iHealth);
      }
    }

    public bool beFullHealth()
    {
      return (this.iHealth >= 30);
    }

    /// <summary>
    /// Adds without the 30 cap or a floor, restarts the regen timestamp at now and sets
    /// bFullHealthFight; a negative iNumber lowers health without clamping.
    /// </summary>
    public void FightLevelByFullStatue(int iNumber)
    {
      this.iHealth += iNumber;
      ObscuredPrefs.SetInt("PlayerHealth", this.iHealth);
      this.SetPlayerAutoHealthTime(DateTime.Now);
      this.bFullHealthFight = true;
      if (this.healthChgEvent != null)
      {
        this.healthChgEvent(this.iHealth);
      }
    }

    public void RefreshHealthAddTime()
    {
      this.CalulateHealthAdd(DateTime.Now);
    }

    /// <summary>
    /// Expects the stored timestamp in the 14-digit yyyyMMddHHmmss form written by
    /// SetPlayerAutoHealthTime; an empty or shorter string makes Substring throw.
    /// </summary>
    public void CalulateHealthAdd(DateTime timeNet)
    {
      string playerAutoHealthTime = this.GetPlayerAutoHealthTime();
      string strYear = playerAutoHealthTime.Substring(0, 4);
      string strMonth = playerAutoHealthTime.Substring(4, 2);
      string strDay = playerAutoHealthTime.Substring(6, 2);
      string strHour = playerAutoHealthTime.Substring(8, 2);
      string strMinute = playerAutoHealthTime.Substring(10, 2);
      string strSecond = playerAutoHealthTime.Substring(12, 2);
      int year = int.Parse(strYear);
      int month = int.Parse(strMonth);
      int day = int.Parse(strDay);
      int hour = int.Parse(strHour);
      int minute = int.Parse(strMinute);
      int second = int.Parse(strSecond);
      DateTime lastTime = new DateTime(year, month, day, hour, minute, second);
      Debug.Log("上次体力更新时间:" + lastTime.ToString());
      Debug.Log("现在时间:" + timeNet.ToString());
      // A stored time equal to or after timeNet zeroes health through AddPlayerHealth. A pool at
      // 30 or more returns early there and is kept. The timestamp is reset to timeNet.
      if (DateTime.Compare(lastTime, timeNet) >= 0)
      {
        Debug.Log("本地更新体力的上个时刻 大于 现在网络时间！体力清零！");
        this.AddPlayerHealth(-100000, false);
        this.SetPlayerAutoHealthTime(timeNet);
      }
      else
      {
        // Worked example: stored 12:00:00 and timeNet 12:16:40 give 1000 seconds, so 3 points and
        // 200 seconds until the next one.
        int iSeconds = (int) timeNet.Subtract(lastTime).TotalSeconds;
        Debug.Log("相差[秒]:" + iSeconds);
        int iAddHealth = iSeconds / 300;
        this.iAddHealthLeftTime = 300 - (iSeconds % 300);
        Debug.Log("增加体力:" + iAddHealth);
        // Base values are reloaded from storage through the singleton before the points are added.
        EvvaRo.CxSingleton<PlayerInfo>.Instance.InitInfo();
        this.AddPlayerHealth(iAddHealth, false);
        // The timestamp moves back by the seconds already spent toward the next point, so partial
        // progress survives. With 1000 seconds elapsed it is set 100 seconds before timeNet.
        if (iAddHealth >= 1)
        {
          DateTime newTime = timeNet.AddSeconds(-(iSeconds % 300));
          this.SetPlayerAutoHealthTime(newTime);
        }
      }
    }

    /// <summary>
    /// The key includes a trailing colon; an absent key returns an empty string.
    /// </summary>
    public string GetPlayerAutoHealthTime()
    {
      return ObscuredPrefs.GetString("LastAutoHealthTime:", string.Empty);
    }

    public void SetPlayerAutoHealthTime(DateTime nowtime)
    {
      // Uses the local DateTime fields in fixed-width order, matching the offsets
      // CalulateHealthAdd parses.
      string str = string.Format("{0:yyyyMMddHHmmss}", nowtime);
      ObscuredPrefs.SetString("LastAutoHealthTime:", str);
    }

    public int GetPlayerDiamonld()
    {
      if (!this.bInitBaseInfo)
      {
        this.InitBaseInfo();
        this.bInitBaseInfo = true;
      }
      return this.iDiamonld;
    }

    public void AddPlayerDiamonld(int iNumber)
    {
      this.iDiamonld += iNumber;
      ObscuredPrefs.SetInt("PlayerDiamonld", this.iDiamonld);
      if (this.diamonldChgEvent != null)
      {
        this.diamonldChgEvent(this.iDiamonld);
      }
    }

    /// <summary>
    /// Sets an absolute balance, without clamping, then saves it and fires diamonldChgEvent.
    /// </summary>
    public void UpdatePlayerDiamond(int iNumber)
    {
      this.iDiamonld = iNumber;
      ObscuredPrefs.SetInt("PlayerDiamonld", this.iDiamonld);
      if (this.diamonldChgEvent != null)
      {
        this.diamonldChgEvent(this.iDiamonld);
      }
    }

    /// <summary>
    /// Only a non-null info, a positive count and a successful purchase change balances; the result
    /// window opens in every case, including failures.
    /// </summary>
    public void BuyItem(EvvaRo.GoodBaseInfo info, int iNumber, bool bSucceed)
    {
      if (((info != null) && (iNumber > 0)) && bSucceed)
      {
        switch (info.payType)
        {
          case MelsaNo.EPaymentType.Payment_Gold:
            // Gold cost is price times count, truncated to int when deducted: fPrice 150 and
            // iNumber 2 need at least 300 gold and remove 300. With too little gold nothing
            // changes, but the result still shows.
            if (this.iGold >= info.fPrice * iNumber)
            {
              this.AddPlayerGoldNumber(-(int) (info.fPrice * iNumber));
            }
            break;

          case MelsaNo.EPaymentType.Payment_Diamond:
            // Diamond-paid goods are granted by type; the amounts are fixed and do not scale with
            // iNumber.
            switch (info.type)
            {
              case MelsaNo.EGamePropType.Prop_tili:
                this.AddPlayerHealth(30, false);
                break;

              case MelsaNo.EGamePropType.Prop_addtime:
                this.AddPropNumberByType(MelsaNo.EGamePropType.Prop_addtime, 3);
                break;

              case MelsaNo.EGamePropType.Prop_badman:
                this.AddPropNumberByType(MelsaNo.EGamePropType.Prop_badman, 3);
                break;

              case MelsaNo.EGamePropType.Prop_perfectend:
                this.AddPropNumberByType(MelsaNo.EGamePropType.Prop_perfectend, 3);
                break;

              case MelsaNo.EGamePropType.Prop_warmplace:
                this.AddPropNumberByType(MelsaNo.EGamePropType.Prop_warmplace, 3);
                break;

              case MelsaNo.EGamePropType.Prop_gold_1:
                this.AddPlayerGoldNumber(4000);
                break;

              case MelsaNo.EGamePropType.Prop_gold_2:
                this.AddPlayerGoldNumber(20000);
                break;

              case MelsaNo.EGamePropType.Prop_gold_3:
                this.AddPlayerGoldNumber(60000);
                break;

              case MelsaNo.EGamePropType.Prop_gold_4:
                this.AddPlayerGoldNumber(120000);
                break;

              case MelsaNo.EGamePropType.Prop_gold_5:
                this.AddPlayerGoldNumber(0);
                break;

              case MelsaNo.EGamePropType.Prop_battle_full:
                // Battles left is set, not added, to 5 and pushed to an open rank list window.
                this.iBattleLeftTime = 5;
                this.RefreshRankList();
                break;
            }
            break;

          // RMB-paid goods grant a fixed diamond amount per pack type.
          case MelsaNo.EPaymentType.Payment_RMB:
            switch (info.type)
            {
              case MelsaNo.EGamePropType.Prop_diamond_1:
                this.AddPlayerDiamonld(53);
                break;

              case MelsaNo.EGamePropType.Prop_diamond_2:
                this.AddPlayerDiamonld(275);
                break;

              case MelsaNo.EGamePropType.Prop_diamond_3:
                this.AddPlayerDiamonld(1150);
                break;

              case MelsaNo.EGamePropType.Prop_diamond_4:
                this.AddPlayerDiamonld(3000);
                break;

              case MelsaNo.EGamePropType.Prop_diamond_5:
                this.AddPlayerDiamonld(6250);
                break;
            }
            break;
        }
      }
      this.ShowResult(info, bSucceed);
    }

    /// <summary>
    /// Does nothing if the rank list window or its RankTotalCtrl is missing.
    /// </summary>
    private void RefreshRankList()
    {
      EvvaRo.Window window = EvvaRo.CxSingleton<EvvaRo.WindowManager>.Instance.GetWindow(EvvaRo.WindowType.Ranklist);
      if (window != null)
      {
        RankTotalCtrl rankCtrl = window.gameObject.GetComponent<RankTotalCtrl>();
        if (rankCtrl != null)
        {
          rankCtrl.RefreshBattleLeftTime(this.iBattleLeftTime);
        }
      }
    }

    /// <summary>
    /// The result window is opened as a modal window before both purchase windows are closed, so
    /// one of the three windows is always visible.
    /// </summary>
    private void ShowResult(EvvaRo.GoodBaseInfo info, bool bResult)
    {
      EvvaRo.Window window = EvvaRo.CxSingleton<EvvaRo.WindowManager>.Instance.OpenNewWindow(EvvaRo.WindowType.BuyPropResult, EvvaRo.Window.Modal);
      window.style = EvvaRo.WindowActionStyle.None;
      UIBuyPropResult component = window.gameObject.GetComponent<UIBuyPropResult>();
      if (component != null)
      {
        component.RefreshInfo(info, bResult);
      }
      window.Open();
      EvvaRo.CxSingleton<EvvaRo.WindowManager>.Instance.CloseWindow(EvvaRo.WindowType.BuyProp);
      EvvaRo.CxSingleton<EvvaRo.WindowManager>.Instance.CloseWindow(EvvaRo.WindowType.BuyPropLife);
    }

    public void InitInfo()
    {
      this.InitBaseInfo();
    }

    /// <summary>
    /// Marks a diamond pack as bought by setting its bit, so Prop_diamond_3 on a flag of 1 yields 1
    /// | 4 = 5. Other types, including Prop_null, leave the flag unchanged.
    /// </summary>
    public void ChangeFirstChargeTag(MelsaNo.EGamePropType type)
    {
      switch (type)
      {
        case MelsaNo.EGamePropType.Prop_null:
          break;

        case MelsaNo.EGamePropType.Prop_diamond_1:
          this.ModuleRegFlag = (uint) this.do1((int) this.ModuleRegFlag, 1);
          break;

        case MelsaNo.EGamePropType.Prop_diamond_2:
          this.ModuleRegFlag = (uint) this.do1((int) this.ModuleRegFlag, 2);
          break;

        case MelsaNo.EGamePropType.Prop_diamond_3:
          this.ModuleRegFlag = (uint) this.do1((int) this.ModuleRegFlag, 3);
          break;

        case MelsaNo.EGamePropType.Prop_diamond_4:
          this.ModuleRegFlag = (uint) this.do1((int) this.ModuleRegFlag, 4);
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Sets bit pos-1 of i: pos 1 gives bit value 1, pos 4 gives 8.
    /// </summary>
    private int do1(int i, int pos)
    {
      return (i | ((int) (((int) 1) << (pos - 1))));
    }

    public delegate void OnDiamonldChanged(int iSender);

    public delegate void OnGamePropChanged(MelsaNo.EGamePropType type, int iSender);

    public delegate void OnGoldChanged(int iSender);

    public delegate void OnHealthChanged(int iSender);
  }
}
