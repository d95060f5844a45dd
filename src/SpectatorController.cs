/*
 * Positions up to three spectators near the cliff's right edge and switches their Spine animation
 * between happy and idle. Start places them by id, so cliffCtrl must already have its edges set.
 * SetState runs a coroutine that waits a delay chosen by id before it changes the animation.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class SpectatorController : MonoBehaviour
{

    SkeletonAnimation spineAniCtrl;
    public int id = 0;

    void Start()
    {
        spineAniCtrl = gameObject.GetComponent<SkeletonAnimation>();
        // Offsets are taken from the cliff's right edge, so the spectators follow the screen
        // width. Any other id leaves the object where it is.
        if (id == 1)
        {
            gameObject.transform.position = new Vector3(Manager.Map.cliffCtrl.RightEdgeX + 0.53f, -0.98f, 0);
        }
        else if (id == 2)
        {
            gameObject.transform.position = new Vector3(Manager.Map.cliffCtrl.RightEdgeX + 1.3f, -1.45f, 0);
        }
        else if (id == 3)
        {
            gameObject.transform.position = new Vector3(Manager.Map.cliffCtrl.RightEdgeX - 1.31f, -1.9f, 0);
        }
            
    }

    public void SetState(bool isHappy)
    {
        

        float delay;
        
        // The delays are staggered, so id 1 reacts at once, id 2 after 0.2 seconds and id 3 after
        // 0.4 seconds.
        if(id == 1)
        {
            delay = 0;
        }
        else if (id == 2)
        {
            delay = 0.2f;
        }
        else if (id == 3)
        {
            delay = 0.4f;
        }
        else
        {
            delay = 0;
        }

        StartCoroutine(SetStateTask(delay, isHappy));

    }

    IEnumerator SetStateTask(float delay, bool isHappy)
    {
        WaitForSeconds wait = new WaitForSeconds(delay);
        yield return wait;

        SetHappy(isHappy);
    }
    /// <summary>
    /// Both states loop until SetState is called again.
    /// </summary>
    void SetHappy(bool isHappy)
    {
        if (isHappy)
        {
            spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_HAPPY;
            spineAniCtrl.loop = true;
        }
        else
        {
            spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_IDLE3;
            spineAniCtrl.loop = true;
        }
    }

}
