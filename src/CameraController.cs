/*
 * Makes the camera follow the stick man's height smoothly, but only downward and never below
 * Common.CAMERA_POS_Y_LOWEST.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    Vector3 velocity = Vector3.zero;

    void FixedUpdate()
    {
        float height = Manager.Map.stickManCtrl.gameObject.transform.position.y;
        // When the stick man is above the camera, the camera stays put, so it only ever moves
        // down.
        if (height > transform.position.y)
        {
            return;
        }

        Vector3 pos = Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, height, -10), ref velocity, 0.1f);
        // Only Y eases toward the target over about 0.1 seconds; Z is pinned at -10.
        if (pos.y > Common.CAMERA_POS_Y_LOWEST)
        {
            transform.position = pos;
        }
        
    }


    public void MoveToPoint(Vector3 to)
    {
        gameObject.GetComponent<MyBezierCurve>().DoCubicBezierMove(transform.position, to, 1.0f, new Vector2(0, 0), new Vector2(0.24f, 0.45f), new Vector2(0.53f, 0.92f), new Vector2(1, 1), null);
    }

}
