/*
 * Routes screen and popup requests from enum values to the three screen references set on this
 * component, calling their Show or Hide.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
  public MainMenuScreen mainMenuScreen;
  public GamePlayScreen gamePlayScreen;
  public GamePausePopup gamePausePopup;

  /// <summary>
  /// Any other SCREEN_TYPE value falls through the switch and does nothing; the popup methods
  /// likewise handle only PAUSE.
  /// </summary>
  public void ShowScreen(Common.SCREEN_TYPE type)
  {
    switch (type)
    {
      case Common.SCREEN_TYPE.MAIN_MENU:
        {
          mainMenuScreen.Show();
        }
        break;
      case Common.SCREEN_TYPE.GAME_PLAY:
        {
          gamePlayScreen.Show();
        }
        break;
    }
  }

  public void HideScreen(Common.SCREEN_TYPE type)
  {
    switch (type)
    {
      case Common.SCREEN_TYPE.MAIN_MENU:
        {
          mainMenuScreen.Hide();
        }
        break;
      case Common.SCREEN_TYPE.GAME_PLAY:
        {
          gamePlayScreen.Hide();
        }
        break;
    }
  }

  public void ShowPopup(Common.POPUP_TYPE type)
  {
    switch (type)
    {
      case Common.POPUP_TYPE.PAUSE:
        {
          gamePausePopup.Show();
        }
        break;
    }
  }

  /// <summary>
  /// Hiding the pause popup restores Time.timeScale and the music through GamePausePopup.Hide.
  /// </summary>
  public void HidePopup(Common.POPUP_TYPE type)
  {
    switch (type)
    {
      case Common.POPUP_TYPE.PAUSE:
        {
          gamePausePopup.Hide();
        }
        break;
    }
  }
}
