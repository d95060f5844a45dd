/*
 * Runs the main menu screen. Show localizes the guide text, switches the screen on, sets the
 * animator's IsShow and asks Manager.Map to prepare the jump. Hide only clears IsShow; the screen
 * is switched off later in OnHideAniComplete. The music button toggles mute through Manager.Sound,
 * logs the matching analytics event and swaps its icon. The title button logs an event and opens
 * the game's store page.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class MainMenuScreen : BaseScreen
{
    #region public field
    public RectTransform gameNameHolder;
    public Button musicBt;
    public TextMeshProUGUI mainGuide;
    public Button gameNameButton;
    #endregion

    #region const
    #endregion

    #region private field
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        this.musicBt.onClick.AddListener(OnMusicBtClick);
        gameNameButton.onClick.AddListener(OnGameNameButtonClick);
    }
    #endregion

    #region override methods
    public override void Hide()
    {
        this.PlayHideAnimation();
    }

    public override void OnBackPress()
    {
    }

    public override void Show()
    {
        this.mainGuide.text = Manager.Local.GetString(STRING_ID.MAIN_GUIDE);
        this.SetState(true);
        this.PlayShowAnimation();
        // Runs on every show, after the show animation has been started.
        Manager.Map.PrepareJump();
    }

    protected override void PlayHideAnimation()
    {
        GetComponent<Animator>().SetBool("IsShow", false);
    }

    protected override void PlayShowAnimation()
    {
        GetComponent<Animator>().SetBool("IsShow", true);
    }
    #endregion

    #region public methods
    #region called from animation
    public void OnShowAniComplete()
    {
    }

    public void OnHideAniComplete()
    {
        SetState(false);
    }
    #endregion

    /// <summary>
    /// Puts the title holder at the screen height of world point (0, cliffHight) as seen by the
    /// main camera. The pixel y from WorldToScreenPoint is written straight into the anchored y,
    /// and x is fixed at -40.
    /// </summary>
    public void BalanceGameNamePosY(float cliffHight)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(new Vector3(0, cliffHight));
        gameNameHolder.anchoredPosition = new Vector2(-40, pos.y);
    }
    #endregion

    #region private methods
    private void OnGameNameButtonClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_PLAY_STORE);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.stickman.cliff.diving");
    }

    private void OnMusicBtClick()
    {
        // The mute state is flipped first, so the check below reads the new value. After muting,
        // IsMuteMusic is true, so the off event is logged and the MusicOff icon is loaded.
        Manager.Sound.SetMuteMusic(!Manager.Sound.IsMuteMusic);
        if (Manager.Sound.IsMuteMusic)
        {
            Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_MUSIC_OFF);
            musicBt.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/MusicOff");
        }
        else
        {
            Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_MUSIC_ON);
            musicBt.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/MusicOn");
        }
    }
    #endregion
}
