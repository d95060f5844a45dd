/*
 * Moves this object's transform from a start point to an end point over a set duration. The move
 * is either linear or eased by a cubic Bezier whose y values shape progress over time. Each Do
 * call stops every coroutine on this component and starts one move coroutine. The shared
 * callStackSize counter lets only the newest move run its callback, and StopMove halts the running
 * move in place through the shared isStopMove flag.
 */
using System.Collections;
using UnityEngine;
public class MyBezierCurve : MonoBehaviour
{
    #region private field
    /// <summary>
    /// These defaults are replaced on every DoCubicBezierMove call; only the y values of the four
    /// points affect the result.
    /// </summary>
    private Vector2 Ps = new Vector2(0.0f, 0.0f);
    private Vector2 Pe = new Vector2(1f, 1f);
    private Vector2 P1 = new Vector2(0.4f, 1f);
    private Vector2 P2 = new Vector2(0.63f, 1f);

    private float Duration = 1f;
    private Vector3 StartPoint;
    private Vector3 EndPoint;
    private int callStackSize;
    private bool isStopMove;

    #endregion

    #region MonoBehavior Methods
    void Awake()
    {
        callStackSize = 0;
    }
    #endregion

    #region public methods
    public IEnumerator DoCubicBezierMove(Vector3 start, Vector3 end, float duration, Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, MoveCallBackFunction callBack)
    {
        // The four points are taken in order as start, first control, second control and end of
        // the easing curve.
        this.Ps = p1;
        this.P1 = p2;
        this.P2 = p3;
        this.Pe = p4;
        this.Duration = duration;
        this.StartPoint = start;
        this.EndPoint = end;

        // A move still running is ended, as it would snap to this move's end point.
        StopAllCoroutines();
        // The counter is reset, then raised after StartCoroutine. StartCoroutine runs the
        // coroutine only up to its first yield, so the counter is 1 while this move runs and its
        // callback check can pass.
        callStackSize = 0;
        var moveMethod = this.MoveBezierCoroutine(callBack);
        StartCoroutine(moveMethod);
        callStackSize++;
        return moveMethod;
    }

    public IEnumerator DoLinearMove(Vector3 start, Vector3 end, float duration, MoveCallBackFunction callBack)
    {
        this.Duration = duration;
        this.StartPoint = start;
        this.EndPoint = end;

        StopAllCoroutines();
        callStackSize = 0;
        var moveMethod = this.MoveLinearCoroutine(callBack);
        StartCoroutine(moveMethod);
        callStackSize++;
        return moveMethod;
    }

    public void StopMove()
    {
        isStopMove = true;
    }
    #endregion

    #region private methods
    private IEnumerator MoveBezierCoroutine(MoveCallBackFunction callBack)
    {
        var startTime = Time.time;
        var curPer = 0f;
        isStopMove = false;

        // Progress comes from Time.time, so it follows the time scale. The condition is checked
        // before curPer is recomputed, so the last pass can see curPer above 1; Mathf.Lerp clamps
        // it, so the object does not overshoot.
        while (curPer <= 1f && !isStopMove)
        {
            curPer = (Time.time - startTime) / Duration;
            this.gameObject.transform.position = Lerp(StartPoint, EndPoint, GetCurrentValue(curPer));
            yield return new WaitForEndOfFrame();
        }

        // A stopped move stays where it was halted. A finished one snaps to EndPoint, which also
        // covers an easing curve whose end y is not 1.
        if (!isStopMove)
        {
            this.gameObject.transform.position = EndPoint;
        }

        // The callback still runs after StopMove.
        if (callBack != null && callStackSize == 1)
        {
            callBack();
        }
        callStackSize--;
    }

    private IEnumerator MoveLinearCoroutine(MoveCallBackFunction callBack)
    {
        var startTime = Time.time;
        var curPer = 0f;

        isStopMove = false;
        while (curPer <= 1f && !isStopMove)
        {
            curPer = (Time.time - startTime) / Duration;
            this.gameObject.transform.position = Lerp(StartPoint, EndPoint, curPer);
            yield return new WaitForEndOfFrame();
        }

        if (!isStopMove)
        {
            this.gameObject.transform.position = EndPoint;
        }

        if (callBack != null && callStackSize == 1)
        {
            callBack();
        }
        callStackSize--;
    }

    /// <summary>
    /// Evaluates the cubic Bezier at curPercent by repeated interpolation and returns its y. For
    /// example, with y values 0, 1, 1, 1 at 0.5, it returns 0.375 + 0.375 + 0.125 = 0.875.
    /// </summary>
    private float GetCurrentValue(float curPercent)
    {
        var e0 = Lerp(Ps, P1, curPercent);
        var e1 = Lerp(P2, Pe, curPercent);

        var f0 = Lerp(P1, P2, curPercent);

        var g0 = Lerp(e0, f0, curPercent);
        var g1 = Lerp(f0, e1, curPercent);

        return Lerp(g0, g1, curPercent).y;
    }

    private Vector2 Lerp(Vector2 p1, Vector2 p2, float value)
    {
        var x = Mathf.Lerp(p1.x, p2.x, value);
        var y = Mathf.Lerp(p1.y, p2.y, value);
        return new Vector2(x, y);
    }

    private Vector3 Lerp(Vector3 p1, Vector3 p2, float value)
    {
        var x = Mathf.Lerp(p1.x, p2.x, value);
        var y = Mathf.Lerp(p1.y, p2.y, value);
        var z = Mathf.Lerp(p1.z, p2.z, value);
        return new Vector3(x, y, z);
    }
    #endregion
}

public delegate void MoveCallBackFunction();
