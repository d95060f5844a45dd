/// <summary>
/// Holds shared game settings as public static fields, plus the enums the screens switch on:
/// saved-preference keys, Spine animation names, analytics event names, tuning numbers, animation
/// timings and ad settings. None of the fields are const or readonly, so any code can reassign them
/// at runtime and every later reader sees the new value.
/// </summary>
public class Common
{
    #region const
    public static string PREF_IS_REMOVE_ADS = "SMDIsRemoveAds";
    public static string PREF_MAX_TRY_COUNT_KEY = "MaxTryCount";
    public static string PREF_CUR_LEVEL_KEY = "CurLevel";
    public static string PREF_CUR_TRY_KEY = "CurTry";

    //spine info
    public static string STICKMAN_SPINE_WALK = "walking";
    public static string STICKMAN_SPINE_IDLE = "idle";
    public static string STICKMAN_SPINE_JUMP = "jump";
    public static string STICKMAN_SPINE_CURL = "space";
    public static string STICKMAN_SPINE_STRETCH = "space_down";
    public static string STICKMAN_SPINE_SWIM = "swim";
    public static string STICKMAN_SPINE_IDLE2 = "idle2";
    public static string STICKMAN_SPINE_IDLE3 = "idle3";
    public static string STICKMAN_SPINE_HAPPY = "happy";

    //firebase
    public static string FIREBASE_LOG_CLICK_VIDEO = "Click_Ads_Video";
    public static string FIREBASE_LOG_CLICK_MUSIC_OFF = "Click_Music_Off";
    public static string FIREBASE_LOG_CLICK_MUSIC_ON = "Click_Music_On";
    public static string FIREBASE_LOG_CLICK_PAUSE = "Click_Pause";
    public static string FIREBASE_LOG_CLICK_HOME = "Click_Go_Home";
    public static string FIREBASE_LOG_CLICK_RESUME = "Click_Resume";
    public static string FIREBASE_LOG_CLICK_REMOVE_ADS = "Click_Remove_Ads";
    public static string FIREBASE_LOG_CLICK_BUY_TRY = "Click_Buy_Try";
    public static string FIREBASE_LOG_CLICK_C4 = "Click_C4";
    public static string FIREBASE_LOG_CLICK_PLAY_STORE = "Click_Play_Store";

    //game info
    public static int SWIPE_THRESHOLD = 50;//swipe touch threshold

    public static int TOTAL_LEVEL = 2;
    /// <summary>
    /// Three is the smallest layout that GamePlayScreen.SetMaxTryCount handles; it also handles 4
    /// and 5.
    /// </summary>
    public static int RETRY_NUMBER = 3;

    /// <summary>
    /// Forward and revert forces are mirror pairs with equal size and opposite sign: curl is -20
    /// forward and +20 revert, and stretch is -4 forward and +4 revert.
    /// </summary>
    public static float FORWARD_CURL_MOMENT_FORCE = -20f;
    public static float FORWARD_STRETCH_MOMENT_FORCE = -4f;
    public static float REVERT_CURL_MOMENT_FORCE = 20f;
    public static float REVERT_STRETCH_MOMENT_FORCE = 4f;

    public static float CLIFF_LOWEST_HIGHT = 12.31f;

    //ads
    public static int FULL_SCREEN_ADS_INTERVAL = 3;

    //animation setting
    public static float STICKMAN_POS_X = -5f;
    public static float BLUR_UI_VALUE = 10f;
    public static float PAUSE_SLIDE_MENU_ANI_TIME = 0.45f;
    public static float STICKMAN_MOVEIN_TIME = 1f;
    public static float CAMERA_POS_START_OFFSET = 4.86f;
    public static float CAMERA_POS_Y_LOWEST = 7.45f;
    public static float STICKMAN_JUMP_TIME = 0.5f;
    public static float STICKMAN_IDLE_TIME = 1f;
    public static float STICKMAN_SPACE_TIME = 0.333f;

    public static int INTERSTITIAL_INTERVAL_EASY = 5;
    public static int INTERSTITIAL_INTERVAL = 3;
    public static string ADMOB_APP_ID = string.Empty;
    public static string ADMOB_TEST_DEVICE_ID = "YOUR_ADMOB_TEST_DEVICE_ID";
    public static string ADMOB_BANNER_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
    public static string ADMOB_VIDEO_ID = "YOUR_ADMOB_REWARDED_VIDEO_UNIT_ID";
    public static string ADMOB_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    #endregion

    #region Enums
    public enum UI_TYPE
    {
        SCREEN,
        POP_UP
    }

    public enum SCREEN_TYPE
    {
        MAIN_MENU,
        GAME_PLAY
    }

    /// <summary>
    /// PAUSE is the popup opened by the game screen's pause button.
    /// </summary>
    public enum POPUP_TYPE
    {
        PAUSE,
        DONE
    }

    /// <summary>
    /// Values are passed to Manager.Sound.PlaySound; the game screen plays CLICK on restart and
    /// PAUSE on pause.
    /// </summary>
    public enum SOUND_ITEM
    {
        CLICK,
        PAUSE,
        INFO_APPEAR,
        INFO_DISAPPEAR,
        WALK,
        JUMP1,
        JUMP2,
        INTO_WATER,
        SWIM,
        TICK,
        PASS,
        OVER
    }

    /// <summary>
    /// GamePlayScreen.UpdateInfo fills the HUD differently for every state except JUMP, which only
    /// changes the info panel's IsInfoShow flag.
    /// </summary>
    public enum GAME_STATE
    {
        START,
        JUMP,
        FAIL_TURN,
        WATCH_VIDEO,
        GAME_OVER,
        PASS,
        END_ALL_LEVEL
    }

    /// <summary>
    /// GamePlayScreen.GetRotateInfo puts a localized label before the rotation count only for
    /// FORWARD and REVERSE; BACK and INWARD show the number alone.
    /// </summary>
    public enum DIVE_TYPE { FORWARD, BACK, REVERSE, INWARD };
    public enum ITEM_TYPE { TRY, NO_ADS };
    /// <summary>
    /// Chooses which result title GamePlayScreen shows when the state is PASS.
    /// </summary>
    public enum ANGLE_RESULT_LEVEL { GOOD, AWESOME, PERFECT };
    #endregion
}
