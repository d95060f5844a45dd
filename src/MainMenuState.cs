/*
 * Runs the main menu as a game state: activating it shows the menu screen and then loads a level,
 * deactivating hides the screen, and pausing and updating do nothing.
 */
using UnityEngine;

public class MainMenuState : BaseState
{
    public MainMenuState() { }

    public override void OnActive()
    {
        Manager.UI.ShowScreen(Common.SCREEN_TYPE.MAIN_MENU);
        Manager.Map.LoadLevel();
    }

    public override void OnDeactive()
    {
        Manager.UI.HideScreen(Common.SCREEN_TYPE.MAIN_MENU);
    }

    public override void OnPause()
    {
    }

    public override void OnUpdate()
    {
    }
}
