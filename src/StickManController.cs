/*
 * Drives a stick man through one jump-and-dive cycle, using a 2D rigidbody, a Spine skeleton
 * animation and a bezier mover. PrepareJump resets him to a static body above the cliff's left
 * edge and then makes him dynamic. Landing in state NONE starts MoveIn, which walks him toward the
 * right edge, and arrival calls Idle, which enables input and polls for TriggerJump. Jump adds
 * force and torque and enters CURL or STRETCH, Update counts half turns while he is airborne, and
 * touching water reports the dive end and switches to SWIM. The state field decides the collider
 * shape, whether rotation is counted and which delayed callbacks still act.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class StickManController : MonoBehaviour {

    private CapsuleCollider2D capCol2D;
    private Rigidbody2D rd2;
    private SkeletonAnimation spineAniCtrl;
    private MyBezierCurve bezierMove;
    private MoveCallBackFunction moveInComplete;
    private Vector2 startPos;

    public STICKMAN_STATE state;

    public float horJumpForce;
    public GameObject water;

    private float curlForce;
    private float stretchForce;
    private STICKMAN_STATE enterWaterState;

    private bool isTriggerJump;

    /// <summary>
    /// Number of times the body reached the upright or upside-down zone during a dive; half of it
    /// is the number of full turns.
    /// </summary>
    public int halfRotNo;
    /// <summary>
    /// Last sampled z angle in degrees, starting at 360; GetDiveAngle reads it.
    /// </summary>
    private float preAngle;
    /// <summary>
    /// Armed when the angle leaves all counting zones, so each visit to a zone counts only once.
    /// </summary>
    private bool isNewCount;

    // Use this for initialization
    void Start () {
        capCol2D = this.gameObject.GetComponent<CapsuleCollider2D>();
        rd2 = this.gameObject.GetComponent<Rigidbody2D>();
        spineAniCtrl = this.gameObject.GetComponent<SkeletonAnimation>();
        bezierMove = this.gameObject.GetComponent<MyBezierCurve>();
        startPos = this.transform.position;
        state = STICKMAN_STATE.NONE;
        preAngle = 360f;
        halfRotNo = 0;
        isNewCount = false;

        // Created once, so every walk-in ends in Idle.
        moveInComplete = () => {
            Idle();
        };
    }
    void Update()
    {
        if (state == STICKMAN_STATE.CURL || state == STICKMAN_STATE.STRETCH )
        {
            CountRotation();
        }
    }

    /// <summary>
    /// Shifts the angle back by 10 degrees, wrapping values under 10 by adding 360. For STRETCH it
    /// then folds the angle into 0 to 180 and returns its closeness to 90: 100 gives 90, 200 gives
    /// 10, and 5 becomes 355, then 175, giving 5. Any other state returns 91, which is outside the
    /// 0 to 90 stretch range.
    /// </summary>
    public int GetDiveAngle()
    {
        int angle = (int)preAngle;
        if (angle < 10)
        {
            angle += 360;
        }
        angle -= 10;
        if (state == STICKMAN_STATE.STRETCH)
        {
            if (angle > 180)
            {
                angle -= 180;
            }
            return 90 - Mathf.Abs(90 - angle);
        }
        else
        {
            return 91;
        }
    }
    public STICKMAN_STATE State
    {
        get { return state; }
    }
    /// <summary>
    /// Torques used by Curl and Stretch; Jump also applies stretchForce.
    /// </summary>
    public void SetJumpInfo(float _curlForce, float _stretchForce)
    {
        curlForce = _curlForce;
        stretchForce = _stretchForce;
    }
    public void PrepareJump()
    {
        Manager.Sound.StopSwimSound();
        // Reset leaves the body static; switching it to dynamic afterwards lets it fall and land,
        // which starts MoveIn.
        Reset();
        rd2.bodyType = RigidbodyType2D.Dynamic;
    }
    public void TriggerJump()
    {
        // The flag stays set until WaitJumpTask consumes it, so a tap made before Idle still
        // starts a jump at the first poll.
        isTriggerJump = true;
    }
    public void Curl()
    {
        state = STICKMAN_STATE.CURL;
        // Spin is cleared so the new torque starts from rest; the collider is then updated for the
        // new state.
        rd2.angularVelocity = 0;
        ChangeColliderShape();
        rd2.AddTorque(curlForce, ForceMode2D.Force);

        spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_CURL;
        spineAniCtrl.loop = false;
        spineAniCtrl.timeScale = 2f;
    }
    public void Stretch()
    {
        state = STICKMAN_STATE.STRETCH;
        rd2.angularVelocity = 0;
        ChangeColliderShape();
        rd2.AddTorque(stretchForce, ForceMode2D.Force);
       
        spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_STRETCH;
        spineAniCtrl.loop = false;
        spineAniCtrl.timeScale = 2f;
    }
    public void Swim()
    {
        // Acts only once the water trigger has set SWIM, so a delayed call made after another
        // state change does nothing.
        if (state != STICKMAN_STATE.SWIM)
            return;
        spineAniCtrl.loop = true;
        spineAniCtrl.timeScale = 1f;
        spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_SWIM;
        ChangeColliderShape();

        // Rotates the body to -78 degrees over 2.5 seconds. Afterwards, if he is still swimming,
        // the swim sound plays unless a video is being watched, and the water flow is set to 7 to
        // carry him along.
        rd2.DORotate(-78, 2.5f).OnComplete(() => {
            if (state != STICKMAN_STATE.SWIM)
                return;
            if (Manager.Map.GameState != Common.GAME_STATE.WATCH_VIDEO)
            {
                Manager.Sound.PlaySwimSound();
            }
            water.GetComponent<BuoyancyEffector2D>().flowMagnitude = 7;
        });
    }

    private void MoveIn()
    {
        state = STICKMAN_STATE.WALK;
        spineAniCtrl.loop = true;
        spineAniCtrl.timeScale = 2f;
        spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_WALK;
        // Walks to 0.3 units left of the cliff's right edge, keeping the current height and depth.
        Vector3 targetPos = new Vector3(Manager.Map.cliffCtrl.RightEdgeX - 0.3f, this.transform.position.y, this.transform.position.z);
        bezierMove.DoLinearMove(this.transform.position, targetPos, Common.STICKMAN_MOVEIN_TIME, moveInComplete);

        if (Manager.Game.CurrentState() == typeof(GamePlayState))
        {
            Manager.UI.gamePlayScreen.UpdateInfo(true);
        }
    }

    private void Idle()
    {
        state = STICKMAN_STATE.IDLE;
        // Random.Range with integers excludes the upper bound, so each idle animation has an even
        // chance.
        if (Random.Range(0, 2) == 0)
        {
            spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_IDLE2;
        }
        else
        {
            spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_IDLE;
        }
        spineAniCtrl.timeScale = 1f;
        StartCoroutine(WaitJumpTask());
        Manager.Input.ActiveInput = true;
    }

    private void Jump()
    {
        state = STICKMAN_STATE.JUMP;
        spineAniCtrl.loop = false;
        spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_JUMP;
        // The force waits for STICKMAN_JUMP_TIME so the jump animation plays first.
        ExecuteDelay(Common.STICKMAN_JUMP_TIME, () =>
        {
            if (Random.Range(0, 2) == 0)
            {
                Manager.Sound.PlaySound(Common.SOUND_ITEM.JUMP1);
            }
            else
            {
                Manager.Sound.PlaySound(Common.SOUND_ITEM.JUMP2);
            }
            AddJumpForce();
            Manager.Map.GameState = Common.GAME_STATE.JUMP;
            // A touch held at takeoff starts a curl; otherwise the state becomes STRETCH without
            // changing the collider or the animation. The stretchForce torque is added in both
            // cases, on top of curlForce when curling.
            if (Manager.Input.IsTouch())
            {
                Curl();
            }
            else
            {
                state = STICKMAN_STATE.STRETCH;
            } 
            rd2.freezeRotation = false;
            rd2.AddTorque(stretchForce, ForceMode2D.Force);

        });
    }
    private void AddJumpForce()
    {
        // The horizontal force comes from horJumpForce, and the vertical force is fixed at 150.
        rd2.AddForce(new Vector2(horJumpForce, 150));
    }

    private void Reset()
    {
        // The state is set to NONE before the collider update, so the standing shape is used and
        // the next landing triggers MoveIn.
        state = STICKMAN_STATE.NONE;
        rd2.freezeRotation = true;
        rd2.bodyType = RigidbodyType2D.Static;
        this.transform.eulerAngles = Vector3.zero;
        preAngle = 360f;
        halfRotNo = 0;
        isNewCount = false;
        ChangeColliderShape();
        this.transform.position = startPos;
        spineAniCtrl.AnimationName = Common.STICKMAN_SPINE_IDLE;
        // The final position is 0.05 right of the cliff's left edge and 0.5 above its height; the
        // water flow is then stopped.
        this.transform.position = new Vector3(Manager.Map.cliffCtrl.LeftEdgeX + 0.05f, Manager.Map.GetCliffHight() + 0.5f, 0);
        water.GetComponent<BuoyancyEffector2D>().flowMagnitude = 0;
    }

    private void ChangeColliderShape()
    {
        // CURL uses a compact 0.75 square, NONE a tall standing capsule, SWIM the tall capsule
        // shifted left, and every other state a flat 0.75 by 0.43 shape. Only Curl, Stretch, Swim
        // and Reset call this, so states entered elsewhere keep the previous shape.
        if (state == STICKMAN_STATE.CURL)
        {
            capCol2D.offset = new Vector2(0.22f, 1.1f);
            capCol2D.size = new Vector2(0.75f, 0.75f);
        }
        else if (state == STICKMAN_STATE.NONE)
        {
            capCol2D.offset = new Vector2(0.0f, 0.8f);
            capCol2D.size = new Vector2(0.5f, 1.55f);
        }
        else if (state == STICKMAN_STATE.SWIM)
        {
            capCol2D.offset = new Vector2(-0.25f, 0.85f);
            capCol2D.size = new Vector2(0.5f, 1.55f);
        }
        else
        {
            capCol2D.offset = new Vector2(0.0f, 0.8f);
            capCol2D.size = new Vector2(0.75f, 0.43f);
        }
    }
    private void CountRotation()
    {
        float cur = this.transform.eulerAngles.z;

        if (cur < 0f )
        {
            return;
        }

        // The zones lie within 30 degrees of 0/360 and of 180. Starting upright with the flag
        // clear, turning past 30 arms it, passing 150 counts 1, leaving 210 arms it again, and
        // passing 330 counts 2, which is logged as one full turn.
        if ( 360f - cur < 30 || cur < 30 || Mathf.Abs(cur-180) < 30 )
        {
            if ( isNewCount )
            {
                halfRotNo++;
                Debug.Log("Cur rotation: " + halfRotNo/2f);
                isNewCount = false;
            }
        }
        else
        {
            isNewCount = true;
        }

        preAngle = cur;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision != null)
        {
             // Entering the water while curled or stretched records the splash x from the mesh
             // bounds and ends the dive; every water entry then switches to SWIM and calls Swim
             // after half a second.
             if (collision.gameObject.CompareTag("Water"))
            {
                if ( state == STICKMAN_STATE.CURL || state == STICKMAN_STATE.STRETCH )
                {
                    Manager.Map.WaterBlastPosX = this.gameObject.GetComponent<MeshRenderer>().bounds.center.x;
                    Manager.Map.DiveEnd();
                }

                state = STICKMAN_STATE.SWIM;
                ExecuteDelay(0.5f, () => {
                    Swim();
                });
            }
            else if (collision.gameObject.CompareTag("RightEdge"))
            {
                Manager.Sound.StopSwimSound();
            }
        }
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the first landing after Reset starts the walk; MoveIn changes the state, so later
        // collisions are ignored.
        if (collision != null && state == STICKMAN_STATE.NONE)
        {
            MoveIn();
        }
    }




    private delegate void ExecuteDelayCallBack();
    private void ExecuteDelay(float time, ExecuteDelayCallBack callBack)
    {
        StartCoroutine(DelayTask(time, callBack));
    }

    private IEnumerator DelayTask(float time, ExecuteDelayCallBack callBack)
    {
        yield return new WaitForSeconds(time);
        if (callBack != null)
        {
            callBack();
        }
    }

    private IEnumerator WaitJumpTask()
    {
        // Checks the jump flag immediately and then every STICKMAN_SPACE_TIME seconds; the loop
        // ends only after one jump.
        WaitForSeconds interval = new WaitForSeconds(Common.STICKMAN_SPACE_TIME);
        while (true)
        {
            if (isTriggerJump )
            {
                isTriggerJump = false;
                Jump();
                break;
            }
            yield return interval;
        }

    }
}

public enum STICKMAN_STATE
{
    NONE,
    WALK,
    IDLE,
    JUMP,
    CURL,
    STRETCH,
    SWIM
}
