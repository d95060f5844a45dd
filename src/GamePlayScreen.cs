/*
 * Drives the in-game HUD: level number, retry markers, the two dive targets (rotation and entry
 * angle) with their pass or fail marks, and the watch-video offer. Every value shown comes from
 * Manager.Map: game state, required and achieved rotation and angle, and retry counts. Every
 * transition is played by setting Animator bools and triggers. Show and Hide only set IsShow;
 * input is switched back on in OnShowAniComplete and the screen is switched off in
 * OnHideAniComplete, so those must fire at the ends of the animations. SetTargetResult sets the
 * result marks, and OnPlayResultAniEnd opens the watch-video panel or shows an interstitial ad.
 */
using DG.Tweening;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class GamePlayScreen : BaseScreen
{
    #region public field
    public Button pauseBt;
    public Button restartBt;

    public TextMeshProUGUI levelTitleTx;
    public TextMeshProUGUI levelTx;
    public TextMeshProUGUI restartTx;

    public GameObject retryGroupRec;
    public Image retry1Img;
    public Image retry2Img;
    public Image retry3Img;
    public Image retry4Img;
    public Image retry5Img;
    public Image tryExtra;

    public TextMeshProUGUI titleTx;
    public GameObject target1Icon;
    public GameObject target1Tx;
    public GameObject target1Mark;
    public GameObject target2Icon;
    public GameObject target2Tx;
    public GameObject target2Mark;
    public GameObject guideTx;
    public WatchVideoPanel watchVideoPanel;

    /// <summary>
    /// Kept public because WatchVideoPanel sets IsWatchVideo on it directly.
    /// </summary>
    [HideInInspector]
    public Animator animator;

    /// <summary>
    /// Supplies the TryUsed, TryNonUsed, Pass and Fail sprites by name.
    /// </summary>
    public SpriteAtlas uiAtlas;
    #endregion

    #region const
    #endregion

    #region private field
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        // This cached reference is used by every animation call in this class and by
        // WatchVideoPanel.
        animator = gameObject.GetComponent<Animator>();
        this.pauseBt.onClick.AddListener(OnPauseBtClick);
        this.restartBt.onClick.AddListener(OnRestartBtClick);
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
        // Labels are localized again on every show. PlayShowAnimation then fills the info panel
        // for the current GameState.
        this.levelTitleTx.text = Manager.Local.GetString(STRING_ID.LEVEL_TITLE);
        this.restartTx.text = Manager.Local.GetString(STRING_ID.RESTART);
        this.SetState(true);
        this.PlayShowAnimation();
    }

    protected override void PlayHideAnimation()
    {
        // Hiding does not switch the object off here; OnHideAniComplete does that after the
        // animation.
        animator.SetBool("IsShow", false);
        this.UpdateInfo(false);
    }

    protected override void PlayShowAnimation()
    {
        animator.SetBool("IsShow", true);
        this.UpdateInfo(true);
    }
    #endregion

    #region public methods
    public void SetCDAniState(bool isPlaying)
    {
        animator.SetBool("IsCD", isPlaying);
    }
    #endregion

    #region private methods
    private void OnPauseBtClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_PAUSE);
        // Input is switched off before the pause popup opens; in this class, only
        // OnShowAniComplete switches it on again.
        Manager.Input.ActiveInput = false;
        Manager.Sound.PlaySound(Common.SOUND_ITEM.PAUSE);
        Manager.UI.ShowPopup(Common.POPUP_TYPE.PAUSE);
    }

    private void OnRestartBtClick()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.CLICK);
        // Clears the animator's IsGameOver flag before Manager.Map restarts the level.
        animator.SetBool("IsGameOver", false);
        Manager.Map.Restart();
    }

    #region called from animation
    public void OnShowAniComplete()
    {
        Manager.Input.ActiveInput = true;
    }

    public void OnHideAniComplete()
    {
        SetState(false);
    }
    #endregion

    public void SetLevelText(int level)
    {
        this.levelTx.text = level.ToString();
    }

    /// <summary>
    /// Only 3, 4 and 5 change anything; any other count leaves the layout as it was. Each extra
    /// marker shifts the group 20 units left so it stays centred: 3 gives x 0, 4 gives -20 and 5
    /// gives -40, with y fixed at -273.
    /// </summary>
    public void SetMaxTryCount(int maxTryCount)
    {
        if (maxTryCount == 3)
        {
            // Each count shows exactly its markers, so going up from 3 after a purchase shows 4
            // and 5 again.
            this.retryGroupRec.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -273);
            this.retry4Img.gameObject.SetActive(false);
            this.retry5Img.gameObject.SetActive(false);
        }
        else if (maxTryCount == 4)
        {
            this.retryGroupRec.GetComponent<RectTransform>().anchoredPosition = new Vector3(-20, -273);
            this.retry4Img.gameObject.SetActive(true);
            this.retry5Img.gameObject.SetActive(false);
        }
        else if (maxTryCount == 5)
        {
            this.retryGroupRec.GetComponent<RectTransform>().anchoredPosition = new Vector3(-40, -273);
            this.retry4Img.gameObject.SetActive(true);
            this.retry5Img.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The number is the count of tries used: markers 1 to number get TryUsed and the rest get
    /// TryNonUsed. A value outside 1 to 5 leaves the sprites unchanged but still sets Try and runs
    /// the extra-try check.
    /// </summary>
    public void UpdateTurnInfo(int number)
    {
        switch (number)
        {
            case 1:
                this.retry1Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry2Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                this.retry3Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                this.retry4Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                this.retry5Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                break;
            case 2:
                this.retry1Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry2Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry3Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                this.retry4Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                this.retry5Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                break;
            case 3:
                this.retry1Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry2Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry3Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry4Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                this.retry5Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                break;
            case 4:
                this.retry1Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry2Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry3Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry4Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry5Img.sprite = uiAtlas.GetSprite("TryNonUsed");
                break;
            case 5:
                this.retry1Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry2Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry3Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry4Img.sprite = uiAtlas.GetSprite("TryUsed");
                this.retry5Img.sprite = uiAtlas.GetSprite("TryUsed");
                break;
        }
        animator.SetInteger("Try", number);
        // Example: with MaxRetryCount 3, number 4 marks four tries used, and since 4 > 3 it shows
        // tryExtra and fires TryExtra; number 3 hides tryExtra.
        if (number > Manager.Map.MaxRetryCount)
        {
            tryExtra.gameObject.SetActive(true);
            animator.SetTrigger("TryExtra");
        }
        else
        {
            tryExtra.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When isShow is false, only IsInfoShow is cleared and the panel contents are kept. Only START
    /// switches the target texts, icons and guide back on and hides the restart button and video
    /// panel. The later states only add marks or hide parts, so they depend on START having run
    /// earlier in the level.
    /// </summary>
    public void UpdateInfo(bool isShow = true)
    {
        this.animator.SetBool("IsInfoShow", isShow);
        if (isShow)
        {
            switch (Manager.Map.GameState)
            {
                case Common.GAME_STATE.START:
                    this.target1Tx.gameObject.SetActive(true);
                    this.target1Icon.gameObject.SetActive(true);
                    this.target1Mark.SetActive(false);

                    this.target2Tx.gameObject.SetActive(true);
                    this.target2Icon.gameObject.SetActive(true);
                    this.target2Mark.SetActive(false);

                    this.restartBt.gameObject.SetActive(false);
                    this.guideTx.gameObject.SetActive(true);
                    this.watchVideoPanel.gameObject.SetActive(false);
                    this.titleTx.text = Manager.Local.GetString(STRING_ID.TITLE_TARGET);

                    // In START, the targets show the required values, since GetRotateInfo and
                    // GetAngleInfo are called without isResult.
                    this.target1Tx.GetComponent<TextMeshProUGUI>().text = this.GetRotateInfo();
                    this.target2Tx.GetComponent<TextMeshProUGUI>().text = this.GetAngleInfo();

                    this.guideTx.GetComponent<TextMeshProUGUI>().text = Manager.Local.GetString(STRING_ID.GUIDE_PLAY);
                    break;
                // A failed turn shows the achieved values beside the marks and asks the player to
                // retry.
                case Common.GAME_STATE.FAIL_TURN:
                    this.target1Mark.SetActive(true);
                    this.target2Mark.SetActive(true);

                    this.titleTx.text = Manager.Local.GetString(STRING_ID.TITLE_RESULT_FAIL);

                    this.target1Tx.GetComponent<TextMeshProUGUI>().text = this.GetRotateInfo(true);
                    this.target2Tx.GetComponent<TextMeshProUGUI>().text = this.GetAngleInfo(true);

                    this.guideTx.GetComponent<TextMeshProUGUI>().text = Manager.Local.GetString(STRING_ID.GUIDE_RETRY);
                    break;
                // Same as FAIL_TURN, except the guide text is hidden because the watch-video panel
                // takes its place.
                case Common.GAME_STATE.WATCH_VIDEO:
                    this.target1Mark.SetActive(true);
                    this.target2Mark.SetActive(true);

                    this.titleTx.text = Manager.Local.GetString(STRING_ID.TITLE_RESULT_FAIL);

                    this.target1Tx.GetComponent<TextMeshProUGUI>().text = this.GetRotateInfo(true);
                    this.target2Tx.GetComponent<TextMeshProUGUI>().text = this.GetAngleInfo(true);
                    this.guideTx.gameObject.SetActive(false);
                    break;
                // The result texts from the previous state are kept; only the title changes and
                // the restart button appears.
                case Common.GAME_STATE.GAME_OVER:
                    this.target1Mark.SetActive(true);
                    this.target2Mark.SetActive(true);
                    this.guideTx.gameObject.SetActive(false);
                    this.restartBt.gameObject.SetActive(true);
                    this.titleTx.text = Manager.Local.GetString(STRING_ID.TITLE_RESULT_GAME_OVER);
                    break;
                case Common.GAME_STATE.PASS:
                    this.target1Mark.SetActive(true);
                    this.target2Mark.SetActive(true);

                    // The title reflects how close the entry angle came: GOOD, AWESOME or PERFECT.
                    switch (Manager.Map.AngleResultLevel)
                    {
                        case Common.ANGLE_RESULT_LEVEL.GOOD:
                            this.titleTx.text = Manager.Local.GetString(STRING_ID.TITLE_RESULT_GOOD);
                            break;
                        case Common.ANGLE_RESULT_LEVEL.AWESOME:
                            this.titleTx.text = Manager.Local.GetString(STRING_ID.TITLE_RESULT_AWESOME);
                            break;
                        case Common.ANGLE_RESULT_LEVEL.PERFECT:
                            this.titleTx.text = Manager.Local.GetString(STRING_ID.TITLE_RESULT_PERFECT);
                            break;
                    }

                    this.target1Tx.GetComponent<TextMeshProUGUI>().text = this.GetRotateInfo(true);
                    this.target2Tx.GetComponent<TextMeshProUGUI>().text = this.GetAngleInfo(true);
                    this.guideTx.GetComponent<TextMeshProUGUI>().text = Manager.Local.GetString(STRING_ID.GUIDE_NEXT_LEVEL);
                    break;
                // target1Tx is reused for the all-levels-done message, while the second target and
                // both icons are hidden.
                case Common.GAME_STATE.END_ALL_LEVEL:
                    this.target2Tx.gameObject.SetActive(false);
                    this.target1Icon.SetActive(false);
                    this.target2Icon.SetActive(false);
                    this.titleTx.text = Manager.Local.GetString(STRING_ID.TITLE_RESULT_CONGAT);
                    this.target1Tx.GetComponent<TextMeshProUGUI>().text = Manager.Local.GetString(STRING_ID.TARGET1_DONE_ALL);
                    this.guideTx.GetComponent<TextMeshProUGUI>().text = Manager.Local.GetString(STRING_ID.GUIDE_RESTART);
                    break;
            }
        }
    }

    /// <summary>
    /// Before a result, shows AngleRequire followed by the localized degree text. After a result,
    /// an AngleResult below 90 is shown the same way, and 90 or more shows the FAIL text. For
    /// example, 37.5 shows as "37.5" plus the degree text, while 90 shows FAIL.
    /// </summary>
    private string GetAngleInfo(bool isResult = false)
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        if (!isResult)
        {
            sb.Append(Manager.Map.AngleRequire.ToString()).Append(Manager.Local.GetString(STRING_ID.DEGREE));
        }
        else
        {
            if (Manager.Map.AngleResult < 90f)
            {
                sb.Append(Manager.Map.AngleResult.ToString()).Append(Manager.Local.GetString(STRING_ID.DEGREE));
            }
            else
            {
                sb.Append(Manager.Local.GetString(STRING_ID.FAIL));
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// The rotation count is appended right after the dive label with no separator. For example,
    /// FORWARD with RotateRequire 2 gives the FORWARD text followed directly by "2".
    /// </summary>
    public string GetRotateInfo(bool isResult = false)
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        switch (Manager.Map.GetDiveType())
        {
            case Common.DIVE_TYPE.FORWARD:
                sb.Append(Manager.Local.GetString(STRING_ID.FORWARD));
                break;
            case Common.DIVE_TYPE.REVERSE:
                sb.Append(Manager.Local.GetString(STRING_ID.REVERT));
                break;
        }
        if (!isResult)
        {
            sb.Append(Manager.Map.RotateRequire.ToString());
        }
        else
        {
            sb.Append(Manager.Map.RotateResult.ToString());
        }
        return sb.ToString();
    }

    public void SetTargetResult(bool target1, bool target2)
    {
        if (target1)
        {
            this.target1Mark.GetComponent<Image>().sprite = uiAtlas.GetSprite("Pass");
        }
        else
        {
            this.target1Mark.GetComponent<Image>().sprite = uiAtlas.GetSprite("Fail");
        }

        if (target2)
        {
            this.target2Mark.GetComponent<Image>().sprite = uiAtlas.GetSprite("Pass");
        }
        else
        {
            this.target2Mark.GetComponent<Image>().sprite = uiAtlas.GetSprite("Fail");
        }
        // Both sprites are set before MarkResult fires, so the triggered animation already shows
        // the new marks.
        animator.SetTrigger("MarkResult");
    }

    /// <summary>
    /// The two checks are independent, so one call can open the watch-video panel and also show an
    /// interstitial. The music paused here is resumed in WatchVideoPanel.OnPlayDisAppearEnd.
    /// </summary>
    public void OnPlayResultAniEnd()
    {
        if (Manager.Map.GameState == Common.GAME_STATE.WATCH_VIDEO)
        {
            this.watchVideoPanel.gameObject.SetActive(true);
            this.watchVideoPanel.Reset();
            animator.SetBool("IsWatchVideo", true);
            Manager.Sound.PauseMusic();
        }

        if (Manager.Map.IsShowAds && Manager.ADS.IsInterstitialReady())
        {
            // The flag is cleared before the ad is shown, so later calls show no ad until
            // IsShowAds is set true again.
            Manager.Map.IsShowAds = false;
            // When the ad closes, the next interstitial is requested on the following frame
            // through CallOnNextFrame.
            Manager.ADS.SetInterstitialClosedCallBack(new OnAdsInterstitial(() =>
            {
                Manager.Game.CallOnNextFrame(new NextFrameCallBack(() =>
                {
                    Manager.ADS.RequestInterstitial();
                }));
            }));
            Manager.ADS.ShowInterstitial();
        }
    }

    /// <summary>
    /// Forwards to the panel, which starts the countdown, the progress ring and the delayed skip
    /// button.
    /// </summary>
    public void OnWatchVideoAppearEnd()
    {
        this.watchVideoPanel.Active();
    }

    /// <summary>
    /// Forwards to the panel, which either shows the reward video or ends the game.
    /// </summary>
    public void OnWatchVideoDisAppearEnd()
    {
        this.watchVideoPanel.OnPlayDisAppearEnd();
    }
    #endregion
}
