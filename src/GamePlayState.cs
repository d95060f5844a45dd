/*
 * Game-play state that shows the game-play screen when it becomes active and hides it when it
 * stops being active.
 */
using UnityEngine;

public class GamePlayState : BaseState
{
  public override void OnActive()
  {
    Manager.UI.ShowScreen(Common.SCREEN_TYPE.GAME_PLAY);
  }

  public override void OnDeactive()
  {
    Manager.UI.HideScreen(Common.SCREEN_TYPE.GAME_PLAY);
  }

  public override void OnPause()
  {
  }
  public override void OnUpdate()
  {
  }
}
