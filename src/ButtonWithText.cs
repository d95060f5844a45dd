/*
 * Tints the first TextMeshProUGUI label found on this object or its children light grey while a
 * pointer is held down on it, and sets it back to white on release.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
public class ButtonWithText : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        gameObject.GetComponentInChildren<TextMeshProUGUI>().color = new Color32(200, 200, 200, 255);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        gameObject.GetComponentInChildren<TextMeshProUGUI>().color = new Color32(255, 255, 255, 255);
    }
}
