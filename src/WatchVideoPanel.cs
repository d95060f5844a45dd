/*
 * Runs the six-second offer to watch a rewarded video after a failed turn. Reset clears the
 * countdown text, the ring and the skip button. Active starts a countdown from 6 to 0, fills the
 * ring over six seconds and shows the skip button after three. Either the countdown finishing or a
 * skip clears the game screen's IsWatchVideo bool. OnPlayDisAppearEnd, forwarded from
 * GamePlayScreen, shows the reward video if Manager.Map.IsWatchVideo is set and ends the game
 * otherwise.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WatchVideoPanel : MonoBehaviour
{
    #region public field
    public GameObject timeCountDownTx;
    public GameObject skipVideoBt;
    public Image circleProgess;
    #endregion

    #region const
    #endregion

    #region private field
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        skipVideoBt.GetComponent<Button>().onClick.AddListener(SkipVideoBtOnClick);
    }
    #endregion

    #region public methods
    public void Reset()
    {
        timeCountDownTx.GetComponent<TextChangeEffect>().isCountDown = false;
        circleProgess.fillAmount = 0f;
        timeCountDownTx.GetComponent<TextMeshProUGUI>().text = "6";
        skipVideoBt.SetActive(false);
    }

    public void Active()
    {
        skipVideoBt.SetActive(false);
        timeCountDownTx.GetComponent<TextChangeEffect>().DoCountDown(6, 0, new TextChangeDoneCallBack(() =>
        {
            Manager.UI.gamePlayScreen.animator.SetBool("IsWatchVideo", false);
        }));
        this.StartCoroutine(CircleProgressTask(6));
        this.StartCoroutine(WaitToDisplaySkip());
        Manager.UI.gamePlayScreen.SetCDAniState(true);
    }
    #endregion

    #region private methods
    private void SkipVideoBtOnClick()
    {
        timeCountDownTx.GetComponent<TextChangeEffect>().isCountDown = false;
        Manager.UI.gamePlayScreen.animator.SetBool("IsWatchVideo", false);
    }

    public void OnPlayDisAppearEnd()
    {
        timeCountDownTx.GetComponent<TextChangeEffect>().isCountDown = false;
        // On reward, one extra try is added and the turn is retried on the next frame. If the
        // reward is skipped, the state is set straight to GAME_OVER and the HUD is refreshed,
        // without calling Map.GameOver.
        if (Manager.Map.IsWatchVideo)
        {
            Manager.Map.IsWatchVideo = false;
            Manager.UI.gamePlayScreen.SetCDAniState(false);
            Manager.ADS.ShowRewardVideo(
                new OnAdsVideoReward(() =>
                {
                    Manager.Game.CallOnNextFrame(new NextFrameCallBack(() => {
                        Manager.Map.CurRetryCount = Manager.Map.CurRetryCount + 1;
                        Manager.Map.Retry();
                    }));
                }),
                new OnAdsVideoIgnoreReward(() =>
            {
                Manager.Map.GameState = Common.GAME_STATE.GAME_OVER;
                Manager.UI.gamePlayScreen.UpdateInfo();
            })
            );
        }
        else
        {
            Manager.Map.GameOver();
            Manager.UI.gamePlayScreen.UpdateInfo();
            Manager.UI.gamePlayScreen.SetCDAniState(false);
        }
        // Music paused by GamePlayScreen.OnPlayResultAniEnd is resumed here in both branches.
        Manager.Sound.ResumeMusic();
    }

    private IEnumerator WaitToDisplaySkip()
    {
        // WaitForSeconds uses scaled time, like the Time.time-based ring fill.
        yield return new WaitForSeconds(3);
        skipVideoBt.SetActive(true);
    }

    private IEnumerator CircleProgressTask(float duration) {
        float curPer = 0f;
        float startTime = Time.time;
        WaitForEndOfFrame interval = new WaitForEndOfFrame();
        // The last pass can set a fill above 1, so the fill is set to exactly 1 after the loop.
        while (curPer < 1f)
        {
            curPer = (Time.time - startTime) / duration;
            circleProgess.fillAmount = curPer;
            yield return interval;
        }
        circleProgess.fillAmount = 1f;
    }
    #endregion
}
