using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts a number down once a second in this object's text; clearing isCountDown stops it without
/// the callback.
/// </summary>
public class TextChangeEffect : MonoBehaviour
{
    public bool isCountDown;

    private int countDownId;

    /// <summary>
    /// Shows from, then each number down to to, a second apart in scaled time, so a pause holds it;
    /// the callback runs once when to is shown.
    /// </summary>
    public void DoCountDown(int from, int to, TextChangeDoneCallBack callBack)
    {
        isCountDown = true;
        countDownId++;
        gameObject.GetComponent<TextMeshProUGUI>().text = from.ToString();
        StartCoroutine(CountDownTask(countDownId, from, to, callBack));
    }

    private IEnumerator CountDownTask(int id, int from, int to, TextChangeDoneCallBack callBack)
    {
        WaitForSeconds interval = new WaitForSeconds(1);
        for (int number = from - 1; number >= to; number--)
        {
            yield return interval;
            // A newer countdown, or a stop, ends this one.
            if (!isCountDown || id != countDownId)
            {
                yield break;
            }
            gameObject.GetComponent<TextMeshProUGUI>().text = number.ToString();
        }
        isCountDown = false;
        if (callBack != null)
        {
            callBack();
        }
    }
}

public delegate void TextChangeDoneCallBack();
