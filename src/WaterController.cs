/*
 * Forwards presses and releases on the water object to the input manager as true and false.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class WaterController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Manager.Input.TouchObjectInput(true);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        Manager.Input.TouchObjectInput(false);
    }
}
