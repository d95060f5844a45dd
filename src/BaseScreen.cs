/*
 * Base for UI screens. Subclasses supply the show, hide and back-press behaviour, while SetState
 * switches visibility and input together.
 */
using UnityEngine;

public abstract class BaseScreen : MonoBehaviour
{
  protected bool isShow;

  public abstract void Show();
  public abstract void Hide();
  /// <summary>
  /// Both the Canvas and the GraphicRaycaster must be on this GameObject, so a hidden screen is
  /// neither drawn nor clickable.
  /// </summary>
  protected void SetState(bool isShow)
  {
    if (isShow)
    {
      gameObject.GetComponent<Canvas>().enabled = true;
      gameObject.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
      this.isShow = true;
    }
    else
    {
      gameObject.GetComponent<Canvas>().enabled = false;
      gameObject.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
      this.isShow = false;
    }
  }
  protected abstract void PlayShowAnimation();
  protected abstract void PlayHideAnimation();
  public abstract void OnBackPress();
}
