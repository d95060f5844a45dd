/*
 * Forwards pointer presses and releases on the background to Manager.Input.TouchObjectInput,
 * passing true on press and false on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BgController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
   
    /// <summary>
    /// Public variants that send the same flags, for callers outside the event system.
    /// </summary>
    public void EventPointDown()
    {
        Manager.Input.TouchObjectInput(true);

    }

    public void EvenPointUp()
    {
        Manager.Input.TouchObjectInput(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Manager.Input.TouchObjectInput(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Manager.Input.TouchObjectInput(false);
    }
}
