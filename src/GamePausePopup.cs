/*
 * Pause popup. Showing it pauses the music, enables its canvas and fades a blur in, and only then
 * freezes time. Hiding it restores music and time and fades the blur out, then disables the canvas
 * and re-enables game input. Each button logs an analytics event. Most also play a click sound
 * before resuming, returning to the main menu, starting a purchase or opening an external store
 * page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class GamePausePopup : BaseScreen
{
  private delegate void OnBlurEffectComplete();

  public Button goHomeBt;
  public Button resumeBt;
  public Button removeAdsBt;
  public Button buyTryBt;
  public Button c4Button;

  public TextMeshProUGUI homeText;
  public TextMeshProUGUI resumeText;
  public TextMeshProUGUI removeAdsText;
  public TextMeshProUGUI buyTryText;

  public GameObject blurEffect;


  private Animator animator;
  /// <summary>
  /// Start caches the Animator that the show and hide animations use, so Show and Hide need Start
  /// to have run first.
  /// </summary>
  void Start()
  {
    animator = gameObject.GetComponent<Animator>();
    resumeBt.onClick.AddListener(OnResumeBtClick);
    goHomeBt.onClick.AddListener(OnGoHomeBtClick);
    removeAdsBt.onClick.AddListener(OnRemoveAds);
    buyTryBt.onClick.AddListener(OnBuyTry);
    c4Button.onClick.AddListener(OnC4Click);

    homeText.text = Manager.Local.GetString(STRING_ID.PAUSE_HOME);
    resumeText.text = Manager.Local.GetString(STRING_ID.PAUSE_RESUME);
    removeAdsText.text = Manager.Local.GetString(STRING_ID.PAUSE_REMOVE_ADS);
    buyTryText.text = Manager.Local.GetString(STRING_ID.PAUSE_BUY_TRY);
  }

  public override void Hide()
  {
    Manager.Sound.ResumeMusic();
    // Time.time stops advancing while timeScale is 0. It must be back to 1 before the hide blur
    // starts, or that blur's loop would never finish.
    Time.timeScale = 1;
    PlayHideAnimation();
  }

  public override void OnBackPress()
  {
  }

  public override void Show()
  {
    Manager.Sound.PauseMusic();
    SetState(true);
    PlayShowAnimation();
  }


  protected override void PlayHideAnimation()
  {
    animator.SetBool("IsShow", false);
    // A show blur still fading in is stopped, so it cannot freeze time after the popup has gone.
    StopAllCoroutines();

    StartCoroutine(BlurEffectTask(Common.BLUR_UI_VALUE, 0, () =>
    {
      Manager.Input.ActiveInput = true;
      SetState(false);
    }));
  }

  protected override void PlayShowAnimation()
  {
    animator.SetBool("IsShow", true);

    // Time freezes only after the blur is complete, because BlurEffectTask measures its progress
    // with Time.time.
    StartCoroutine(BlurEffectTask(0, Common.BLUR_UI_VALUE, () => { Time.timeScale = 0; }));
  }

  private void OnResumeBtClick()
  {
    Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_RESUME);
    Manager.Sound.PlaySound(Common.SOUND_ITEM.CLICK);
    Manager.UI.HidePopup(Common.POPUP_TYPE.PAUSE);
  }

  private void OnGoHomeBtClick()
  {
    Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_HOME);
    Manager.Sound.PlaySound(Common.SOUND_ITEM.CLICK);
    Manager.Game.CallState(typeof(MainMenuState));
    Manager.UI.HidePopup(Common.POPUP_TYPE.PAUSE);
  }

  private void OnRemoveAds()
  {
    Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_REMOVE_ADS);
    Manager.Sound.PlaySound(Common.SOUND_ITEM.CLICK);
    Manager.IAP.BuyAsset(Common.ITEM_TYPE.NO_ADS);
  }

  private void OnBuyTry()
  {
    Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_BUY_TRY);
    Manager.Sound.PlaySound(Common.SOUND_ITEM.CLICK);
    Manager.IAP.BuyAsset(Common.ITEM_TYPE.TRY);
  }

  private void OnC4Click()
  {
    Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_C4);
    Application.OpenURL("https://play.google.com/store/apps/developer?id=ValriDex");
  }

  /// <summary>
  /// Moves the material's _Size from one value to the other over PAUSE_SLIDE_MENU_ANI_TIME seconds
  /// of scaled time; with 0.5 s, the blur is halfway after 0.25 s. The last step can overshoot 1,
  /// which Mathf.Lerp clamps. The callback runs before _Size is pinned to its end value.
  /// </summary>
  private IEnumerator BlurEffectTask(float from, float to, OnBlurEffectComplete callBack = null)
  {
    WaitForEndOfFrame frameWait = new WaitForEndOfFrame();

    float startTime = Time.time;
    float curPer = 0;

    while (curPer < 1)
    {
      curPer = (Time.time - startTime) / (Common.PAUSE_SLIDE_MENU_ANI_TIME);
      blurEffect.GetComponent<Image>().material.SetFloat("_Size", Mathf.Lerp(from, to, curPer));
      yield return frameWait;
    }
    if (callBack != null)
    {
      callBack();
    }
    blurEffect.GetComponent<Image>().material.SetFloat("_Size", to);
  }

  /// <summary>
  /// Only hides the button, once max retries reach 5; nothing here shows it again.
  /// </summary>
  public void SetEnableBuyTry()
  {
    if (Manager.Map.MaxRetryCount == 5)
    {
      buyTryBt.gameObject.SetActive(false);
    }
  }

  public void SetEnableBuyRemoveAds()
  {
    if (Manager.Game.IsRemoveAds)
    {
      removeAdsBt.gameObject.SetActive(false);
    }
  }
}
