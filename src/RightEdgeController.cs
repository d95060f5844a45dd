/*
 * Places the object 100 pixels past the screen's right edge at startup.
 */
using UnityEngine;

public class RightEdgeController : MonoBehaviour
{

    void Start()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 100, 0, 0));
        gameObject.transform.position = pos;
    }
}
