/*
 * Boots the game and switches between screen states. Start sets the frame rate and orientation,
 * loads the remove-ads flag, disables input, initializes the other managers in a fixed order and
 * enters MainMenuState. CallState deactivates the current BaseState, finds the child component of
 * the requested type and activates it, remembering the previous type for BackToPreviousState. Two
 * coroutine helpers run callbacks after a delay or at the end of the frame.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using System;

public class GameManager : MonoBehaviour
{
    private BaseState currentState;
    private Type preStateType;
    private Type curStateType;
    private bool isRemoveAds;
    public bool IsRemoveAds
    {
        get { return isRemoveAds; }
        set { isRemoveAds = value;  }
    }
    private void Start()
    {
        Application.targetFrameRate = 60;
        Screen.orientation = ScreenOrientation.Portrait;
        
        // The flag is stored as 1 or 0; on first launch 0 is written, so the key exists
        // afterwards.
        if ( PlayerPrefs.HasKey(Common.PREF_IS_REMOVE_ADS) )
        {
            isRemoveAds = (PlayerPrefs.GetInt(Common.PREF_IS_REMOVE_ADS) == 1) ? true : false;
            Manager.UI.gamePausePopup.SetEnableBuyRemoveAds();
        }
        else
        {
            isRemoveAds = false;
            PlayerPrefs.SetInt(Common.PREF_IS_REMOVE_ADS, 0);
        }
        Manager.Input.ActiveInput = false;
        // Ads initialization reads IsRemoveAds, so the flag must be loaded before this call.
        Manager.ADS.Init();
        Manager.IAP.Init();
        Manager.Local.Init();
        Manager.Firebase.Init();
        Manager.PlayGame.Init();
        Manager.Map.Init();
        Manager.Sound.Init();

        CallState(typeof(MainMenuState));
    }
    public void CallState(Type newStateType)
    {
        // Requesting the current state is ignored, so the previous-state record is not
        // overwritten.
        if (newStateType == curStateType)
            return;
        if (currentState != null)
        {
            currentState.OnDeactive();
        }

        // If no child has this component, nothing is activated, but the type is still recorded.
        currentState = GetComponentInChildren(newStateType) as BaseState;

        if (currentState!= null)
        {
            currentState.OnActive();
        }

        preStateType = curStateType;
        curStateType = newStateType;
    }
    public Type PreState()
    {
        return preStateType;
    }
    public void BackToPreviousState()
    {
        // Going back swaps the two types: after going from menu to play and then back, play is the
        // previous state.
        CallState(preStateType);
    }
    public Type CurrentState()
    {
        return curStateType;
    }

    public void ExecuteDelay(float time, ExecuteCallBack callBack)
    {
        StartCoroutine(DelayTask(time, callBack));
    }

    private System.Collections.IEnumerator DelayTask(float time, ExecuteCallBack callBack)
    {
        yield return new WaitForSeconds(time);
        if ( callBack != null)
        {
            callBack();
        }
    }

    public void CallOnNextFrame(NextFrameCallBack callBack)
    {
        StartCoroutine(NextFrameTask(callBack));
    }

    private System.Collections.IEnumerator NextFrameTask(NextFrameCallBack callBack)
    {
        // Waits for the end of the current frame, after rendering, rather than for the start of
        // the next frame.
        yield return new WaitForEndOfFrame();
        if (callBack != null)
        {
            callBack();
        }
    }
}

public delegate void ExecuteCallBack();
public delegate void NextFrameCallBack();
