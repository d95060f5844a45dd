/*
 * Holds the level table and the run's progress, sets up each dive and grades it. Init must run
 * first. It loads the level, try count and max tries from PlayerPrefs, saving defaults where none
 * exist, fills a 30-entry level table and scales the water and background to the screen.
 * LoadLevel, Retry, LoadNextLevel and Restart set the stage for a jump. DiveEnd grades the
 * landing, sets gameState for other code to act on, and saves level and try progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
  public Dictionary<int, LevelInfo> levelInfo;

  public Transform map;
  public StickManController stickManCtrl;
  public SpectatorController[] stickManIdleCtrlList;
  public CliffController cliffCtrl;
  public CameraController cameraCtrl;
  public WaterBlastController waterBlastCtrl;
  public GameObject Water;
  public GameObject Bg;

  public Common.GAME_STATE gameState;

  private int maxTryCount;
  private int curTryCount;
  private int curLevel;
  private bool isWatchVideo;
  private bool isShowAds;
  /// <summary>
  /// Counts levels loaded through LoadNextLevel and Restart since Init; GameOver uses it to pace
  /// full-screen ads.
  /// </summary>
  private int levelPlayCount;


  private float rotateRequire;
  private int angleRequire;

  private float rotateResult;
  private int angleResult;
  private Common.ANGLE_RESULT_LEVEL angleResultLevel;
  private float waterBlastPosX;

  private float resScale;

  public Common.DIVE_TYPE GetDiveType()
  {
    // A pass has already advanced curLevel, so its result names the level just dived.
    return levelInfo[gameState == Common.GAME_STATE.PASS ? curLevel - 1 : curLevel].diveType;
  }

  public float RotateRequire { get => rotateRequire; }
  public float AngleRequire { get => angleRequire; }

  public float RotateResult { get => rotateResult; }
  public float AngleResult { get => angleResult; }
  public Common.ANGLE_RESULT_LEVEL AngleResultLevel { get => angleResultLevel; }

  public float WaterBlastPosX { get => waterBlastPosX; set => waterBlastPosX = value; }

  public Common.GAME_STATE GameState { get => gameState; set => gameState = value; }
  public int MaxRetryCount { get => maxTryCount; set => maxTryCount = value; }
  public int CurRetryCount { get => curTryCount; set => curTryCount = value; }

  public float GetCliffHight()
  {
    return levelInfo[curLevel].mountainHight;
  }

  public bool IsWatchVideo
  {
    get => isWatchVideo;
    set => isWatchVideo = false;
  }

  public bool IsShowAds
  {
    get => isShowAds;
    set => isShowAds = false;
  }

  public void Init()
  {
    if (PlayerPrefs.HasKey(Common.PREF_CUR_LEVEL_KEY))
    {
      curLevel = PlayerPrefs.GetInt(Common.PREF_CUR_LEVEL_KEY);
    }
    else
    {
      curLevel = 1;
      PlayerPrefs.SetInt(Common.PREF_CUR_LEVEL_KEY, curLevel);
    }

    if (PlayerPrefs.HasKey(Common.PREF_CUR_TRY_KEY))
    {
      curTryCount = PlayerPrefs.GetInt(Common.PREF_CUR_TRY_KEY);
    }
    else
    {
      curTryCount = 1;
      PlayerPrefs.SetInt(Common.PREF_CUR_TRY_KEY, curTryCount);
    }

    if (PlayerPrefs.HasKey(Common.PREF_MAX_TRY_COUNT_KEY))
    {
      maxTryCount = PlayerPrefs.GetInt(Common.PREF_MAX_TRY_COUNT_KEY);
      // Only this branch checks the buy-try button; a first run keeps RETRY_NUMBER and leaves the
      // button as it is.
      Manager.UI.gamePausePopup.SetEnableBuyTry();
    }
    else
    {
      maxTryCount = Common.RETRY_NUMBER;
      PlayerPrefs.SetInt(Common.PREF_MAX_TRY_COUNT_KEY, maxTryCount);
    }


    Manager.UI.gamePlayScreen.SetMaxTryCount(maxTryCount);

    levelPlayCount = 0;


    // Keys run 1 to 30 with no gaps, so levelInfo.Count equals the last level number, which
    // CheckDiveResult uses to spot the final level.
    levelInfo = new Dictionary<int, LevelInfo>();

    levelInfo[1] = new LevelInfo(12.31f, Common.DIVE_TYPE.FORWARD, 1.5f, 20);
    levelInfo[2] = new LevelInfo(12.31f, Common.DIVE_TYPE.REVERSE, 1.5f, 20);

    levelInfo[3] = new LevelInfo(16, Common.DIVE_TYPE.FORWARD, 1.5f, 15);
    levelInfo[4] = new LevelInfo(16, Common.DIVE_TYPE.REVERSE, 1.5f, 15);

    levelInfo[5] = new LevelInfo(16, Common.DIVE_TYPE.FORWARD, 2f, 20);
    levelInfo[6] = new LevelInfo(16, Common.DIVE_TYPE.REVERSE, 2f, 20);

    levelInfo[7] = new LevelInfo(21, Common.DIVE_TYPE.FORWARD, 1.5f, 10);
    levelInfo[8] = new LevelInfo(21, Common.DIVE_TYPE.REVERSE, 1.5f, 15);
    levelInfo[9] = new LevelInfo(21, Common.DIVE_TYPE.FORWARD, 2f, 15);
    levelInfo[10] = new LevelInfo(21, Common.DIVE_TYPE.REVERSE, 2.5f, 20);

    levelInfo[11] = new LevelInfo(26, Common.DIVE_TYPE.FORWARD, 1.5f, 15);
    levelInfo[12] = new LevelInfo(26, Common.DIVE_TYPE.REVERSE, 2f, 15);
    levelInfo[13] = new LevelInfo(26, Common.DIVE_TYPE.FORWARD, 2.5f, 15);
    levelInfo[14] = new LevelInfo(26, Common.DIVE_TYPE.REVERSE, 3f, 20);

    levelInfo[15] = new LevelInfo(31, Common.DIVE_TYPE.FORWARD, 2f, 10);
    levelInfo[16] = new LevelInfo(31, Common.DIVE_TYPE.REVERSE, 2.5f, 10);
    levelInfo[17] = new LevelInfo(31, Common.DIVE_TYPE.FORWARD, 2.5f, 10);
    levelInfo[18] = new LevelInfo(31, Common.DIVE_TYPE.REVERSE, 3f, 15);

    levelInfo[19] = new LevelInfo(36, Common.DIVE_TYPE.FORWARD, 2.5f, 10);
    levelInfo[20] = new LevelInfo(36, Common.DIVE_TYPE.REVERSE, 2.5f, 10);
    levelInfo[21] = new LevelInfo(36, Common.DIVE_TYPE.FORWARD, 3f, 15);
    levelInfo[22] = new LevelInfo(36, Common.DIVE_TYPE.REVERSE, 3.5f, 15);

    levelInfo[23] = new LevelInfo(41, Common.DIVE_TYPE.FORWARD, 2f, 15);
    levelInfo[24] = new LevelInfo(41, Common.DIVE_TYPE.REVERSE, 2.5f, 10);
    levelInfo[25] = new LevelInfo(41, Common.DIVE_TYPE.FORWARD, 3f, 15);
    levelInfo[26] = new LevelInfo(41, Common.DIVE_TYPE.REVERSE, 3.5f, 10);

    levelInfo[27] = new LevelInfo(46, Common.DIVE_TYPE.FORWARD, 3f, 10);
    levelInfo[28] = new LevelInfo(46, Common.DIVE_TYPE.REVERSE, 2.5f, 5);

    levelInfo[29] = new LevelInfo(51, Common.DIVE_TYPE.FORWARD, 3f, 10);
    levelInfo[30] = new LevelInfo(51, Common.DIVE_TYPE.REVERSE, 3.5f, 5);

    AdjustResolution();
  }

  /// <summary>
  /// Sets up the current level. It reads the rotation and angle targets, picks curl and stretch
  /// forces for the dive type and sets the cliff height. It then readies the stick man, calms the
  /// spectators and moves the camera to mountainHight minus CAMERA_POS_START_OFFSET.
  /// </summary>
  public void LoadLevel()
  {
    Manager.Firebase.LogLevelStart(curLevel);

    gameState = Common.GAME_STATE.START;

    rotateRequire = levelInfo[curLevel].rotationRequire;
    angleRequire = levelInfo[curLevel].angleRequire;

    Manager.UI.gamePlayScreen.UpdateTurnInfo(curTryCount);
    Manager.UI.gamePlayScreen.SetLevelText(curLevel);
    if (levelInfo[curLevel].diveType == Common.DIVE_TYPE.FORWARD)
    {
      stickManCtrl.SetJumpInfo(Common.FORWARD_CURL_MOMENT_FORCE, Common.FORWARD_STRETCH_MOMENT_FORCE);
    }
    else if (levelInfo[curLevel].diveType == Common.DIVE_TYPE.REVERSE)
    {
      stickManCtrl.SetJumpInfo(Common.REVERT_CURL_MOMENT_FORCE, Common.REVERT_STRETCH_MOMENT_FORCE);
    }
    cliffCtrl.SetHight(levelInfo[curLevel].mountainHight);


    stickManCtrl.PrepareJump();

    SetSpectatorState(false);

    //camera
    cameraCtrl.MoveToPoint(new Vector3(0, levelInfo[curLevel].mountainHight - Common.CAMERA_POS_START_OFFSET, -10));
  }

  /// <summary>
  /// Loads curLevel as a pass already advanced it, and counts it toward the ad interval.
  /// </summary>
  public void LoadNextLevel()
  {
    Manager.UI.gamePlayScreen.UpdateTurnInfo(curTryCount);
    Manager.UI.gamePlayScreen.UpdateInfo(false);
    LoadLevel();
    levelPlayCount++;
  }

  /// <summary>
  /// Replays the same level without touching its targets, forces or cliff, which stay as LoadLevel
  /// left them, and does not add to levelPlayCount.
  /// </summary>
  public void Retry()
  {
    Manager.Firebase.LogLevelStart(curLevel);

    Manager.UI.gamePlayScreen.UpdateInfo(false);

    gameState = Common.GAME_STATE.START;

    Manager.UI.gamePlayScreen.UpdateTurnInfo(curTryCount);

    stickManCtrl.PrepareJump();

    //camera
    SetSpectatorState(false);
    cameraCtrl.MoveToPoint(new Vector3(0, levelInfo[curLevel].mountainHight - Common.CAMERA_POS_START_OFFSET, -10));
  }

  /// <summary>
  /// Resets to level 1, try 1 in memory only; PlayerPrefs keep the old values until SaveGameState
  /// next runs.
  /// </summary>
  public void Restart()
  {
    curLevel = 1;
    curTryCount = 1;
    Manager.UI.gamePlayScreen.UpdateTurnInfo(curTryCount);
    Manager.UI.gamePlayScreen.UpdateInfo(false);
    LoadLevel();
    levelPlayCount++;
  }

  public void SwitchStickManState(bool isCurl)
  {
    if (isCurl)
    {
      stickManCtrl.Curl();
    }
    else
    {
      stickManCtrl.Stretch();
    }
  }

  /// <summary>
  /// NONE readies the stick man; IDLE launches the jump and calls UpdateInfo(false); any other
  /// state is ignored.
  /// </summary>
  public void StickManPrepareAndJump()
  {
    if (stickManCtrl.State == STICKMAN_STATE.NONE)
    {
      stickManCtrl.PrepareJump();
    }
    else if (stickManCtrl.State == STICKMAN_STATE.IDLE)
    {
      stickManCtrl.TriggerJump();
      Manager.UI.gamePlayScreen.UpdateInfo(false);
    }
  }

  public void PrepareJump()
  {
    stickManCtrl.PrepareJump();
  }

  /// <summary>
  /// Grading comes first so that UpdateInfo(true) shows this dive's result.
  /// </summary>
  public void DiveEnd()
  {
    CheckDiveResult();
    Manager.UI.gamePlayScreen.UpdateInfo(true);
  }

  void CheckDiveResult()
  {

    // Half the count, so 3 gives 1.5 rotations; negative values clamp to 0.
    rotateResult = Manager.Map.stickManCtrl.halfRotNo / 2f;
    if (rotateResult < 0)
    {
      rotateResult = 0;
    }
    angleResult = Manager.Map.stickManCtrl.GetDiveAngle();
    // Splash volume rises with the entry angle: 0 gives 0.25, 45 gives 0.625 and 90 gives 1.
    float volume = 0.25f + 0.75f * (angleResult / 90f);
    Manager.Sound.PlaySound(Common.SOUND_ITEM.INTO_WATER, volume);
    waterBlastCtrl.Active(waterBlastPosX, volume);
    var isRotatePass = rotateResult >= rotateRequire;
    // An angle equal to angleRequire passes, as it is graded GOOD below.
    var isAnglePass = angleResult <= angleRequire;
    // angleRequire / 2 is integer division. With 15 it is 7, so angles 1 to 7 are AWESOME and 8 to
    // 15 are GOOD.
    if (angleResult == 0)
    {
      angleResultLevel = Common.ANGLE_RESULT_LEVEL.PERFECT;
    }
    else if (angleResult > 0 && angleResult <= (angleRequire / 2))
    {
      angleResultLevel = Common.ANGLE_RESULT_LEVEL.AWESOME;
    }
    else if (angleResult > (angleRequire / 2) && angleResult <= angleRequire)
    {
      angleResultLevel = Common.ANGLE_RESULT_LEVEL.GOOD;
    }

    Manager.UI.gamePlayScreen.SetTargetResult(isRotatePass, isAnglePass);

    // A pass below the last level advances curLevel, resets tries and saves. A pass on the last
    // level only sets END_ALL_LEVEL, with no save.
    if (isRotatePass && isAnglePass)
    {
      if(curLevel < levelInfo.Count)
      {
        Manager.Firebase.LogLevelComplete(curLevel);
        gameState = Common.GAME_STATE.PASS;
        curLevel++;
        curTryCount = 1;
        SaveGameState();
      }
      else
      {
        gameState = Common.GAME_STATE.END_ALL_LEVEL;
      }

      Manager.Sound.PlaySound(Common.SOUND_ITEM.PASS);
      SetSpectatorState(true);
    }
    else
    {
      // With maxTryCount 3, failing tries 1 and 2 moves on to the next try. Failing try 3 offers a
      // reward video if one is ready and otherwise ends the game. Any count above the max goes
      // straight to GameOver.
      if (curTryCount < maxTryCount)
      {
        gameState = Common.GAME_STATE.FAIL_TURN;
        curTryCount++;
        SaveGameState();
      }
      else if(curTryCount == maxTryCount)
      {
        if (Manager.ADS.IsRewardVideoReady())
        {
          gameState = Common.GAME_STATE.WATCH_VIDEO;
        }
        else
        {
          GameOver();
        }
      }
      else if (curTryCount > maxTryCount)
      {
        GameOver();
      }
    }
  }

  /// <summary>
  /// Resets progress to level 1 and saves it. With an interval of 3, ads are flagged when
  /// levelPlayCount is 3, 6, 9 and so on, never at 0.
  /// </summary>
  public void GameOver()
  {
    gameState = Common.GAME_STATE.GAME_OVER;
    curLevel = 1;
    curTryCount = 1;
    SaveGameState();
    if (levelPlayCount != 0 && levelPlayCount % Common.FULL_SCREEN_ADS_INTERVAL == 0)
    {
      isShowAds = true;
    }
  }

  private void SaveGameState()
  {
    PlayerPrefs.SetInt(Common.PREF_CUR_LEVEL_KEY, curLevel);
    PlayerPrefs.SetInt(Common.PREF_CUR_TRY_KEY, curTryCount);
  }

  /// <summary>
  /// Widens the water on screens wider than 9:16 (0.5625). For example, 1440 x 1920 gives 0.75 /
  /// 0.5625 = 1.33; narrower screens keep scale 1.
  /// </summary>
  private void AdjustResolution()
  {
    float myAspect = 0.5625f;
    float deviceAspect = (float)Screen.width / Screen.height;
    if (deviceAspect > myAspect)
    {
      resScale = deviceAspect / myAspect;
    }
    else
    {
      resScale = 1;
    }

    Water.transform.localScale = new Vector3(resScale, 1f, 1f);

    AdjustBg();
  }

  /// <summary>
  /// Stretches the background sprite to fill the main camera's view using orthographicSize. A size
  /// of 5 gives a view 10 world units high, which on 1080 x 1920 is 5.625 units wide.
  /// </summary>
  private void AdjustBg()
  {
    var renderer = Bg.GetComponent<SpriteRenderer>();
    if (renderer == null)
    {
      return;
    }

    var width = renderer.sprite.bounds.size.x;
    var height = renderer.sprite.bounds.size.y;

    float worldScreenHeight = Camera.main.orthographicSize * 2;
    float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
    Bg.transform.localScale = new Vector3(worldScreenWidth / width, worldScreenHeight / height, 1);
  }

  public void WatchVideoForExtraJump()
  {
    isWatchVideo = true;
    Manager.UI.gamePlayScreen.animator.SetBool("IsWatchVideo", false);
  }

  #region helper
  /// <summary>
  /// Needs at least three entries in stickManIdleCtrlList; only the first three change.
  /// </summary>
  private void SetSpectatorState(bool isHappy)
  {
    for (var i = 0; i < 3; i++)
    {
      stickManIdleCtrlList[i].SetState(isHappy);
    }
  }
  #endregion helper
}
