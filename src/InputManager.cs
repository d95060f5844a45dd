/*
 * Turns player presses into game actions. Update polls the keyboard, mouse or touch path chosen by
 * inputType, but only while isActive is set. TouchObjectInput gives the same dispatch to callers
 * that report press and release themselves. In the gameplay state a press runs one Manager.Map
 * action, picked by Map.GameState; in the main menu it moves the game into gameplay. A release
 * during JUMP calls SwitchStickManState(false), pairing with the true sent on the press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Gates both Update's polling and TouchObjectInput; IsTouch ignores it. Use ActiveInput rather
    /// than this field when the drag flag should also be cleared.
    /// </summary>
    public bool isActive = false;
    /// <summary>
    /// Picks which polling method Update calls; Start also reads it once, so a change made after
    /// Start does not undo the touch setting made there.
    /// </summary>
    public InputMethod inputType;

    private Vector3 clickPosition;
    /// <summary>
    /// Set on a press that passes the UI check; cleared by the ActiveInput setter and by Reset.
    /// </summary>
    private bool isDragging = false;
    private Vector2 startPoint = Vector2.zero;
    private Vector2 endPoint = Vector2.zero;
    private Vector2 swipeDelta = Vector2.zero;

    /// <summary>
    /// In touch mode Unity's mouse emulation is switched off, so touches no longer drive the
    /// mouse-button state that IsTouch and MouseInput read.
    /// </summary>
    private void Start() 
    {
        if (inputType == InputMethod.TouchInput)
        {
            Input.simulateMouseWithTouches = false;
        }
    }

    void Update()
    {
        if (isActive)
        {
            // The mouse path polls here as the touch path does; a press over an object that takes
            // pointer events is left to that object's handler.
            switch (inputType)
            {
                case InputMethod.KeyBoardInput:
                    KeyboardInput();
                    break;
                case InputMethod.MouseInput:
                    MouseInput();
                    break;
                case InputMethod.TouchInput:
                    TouchInput();
                    break;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }

    void KeyboardInput()
    {
    }

    /// <summary>
    /// Uses GetMouseButton, which is true on every frame the left button is held, not just the
    /// frame it goes down, and does not look at isActive.
    /// </summary>
    public bool IsTouch()
    {
        if (Input.GetMouseButton(0))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// isDown true runs the press table and false the release table. Unlike the polled paths it
    /// skips the UI-over check and does not record startPoint.
    /// </summary>
    public void TouchObjectInput(bool isDown)
    {
        if (!isActive) return;
        if (isDown)
        {           
            // The state is matched by its exact Type, so any state other than GamePlayState or
            // MainMenuState makes a press do nothing.
            if (Manager.Game.CurrentState() == typeof(GamePlayState))
            {
                if (Manager.Map.GameState == Common.GAME_STATE.START)
                {
                    Manager.Map.StickManPrepareAndJump();
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.JUMP)
                {
                    Manager.Map.SwitchStickManState(true);
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.FAIL_TURN)
                {
                    Manager.Map.Retry();
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.PASS)
                {
                    Manager.Map.LoadNextLevel();
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.END_ALL_LEVEL)
                {
                    Manager.Map.Restart();
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.WATCH_VIDEO)
                {
                    Manager.Map.WatchVideoForExtraJump();
                }
            }
            else if (Manager.Game.CurrentState() == typeof(MainMenuState))
            {
                Manager.Game.CallState(typeof(GamePlayState));
            }
        }
        else
        {
            // Only the JUMP state reacts to a release; in every other state a release is ignored.
            if (Manager.Game.CurrentState() == typeof(GamePlayState))
            {
                if (Manager.Map.GameState == Common.GAME_STATE.JUMP)
                {
                    Manager.Map.SwitchStickManState(false);
                }
            }
        }
    }

    /// <summary>
    /// GetMouseButtonDown and GetMouseButtonUp are each true for one frame, and the else-if handles
    /// at most one of them per Update.
    /// </summary>
    void MouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press over a UI element returns before anything is recorded, but the release is
            // not filtered. So releasing after such a press during JUMP still sends
            // SwitchStickManState(false).
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            startPoint = Input.mousePosition;
            isDragging = true;

            if (Manager.Game.CurrentState() == typeof(GamePlayState))
            {
                if (Manager.Map.GameState == Common.GAME_STATE.START)
                {
                    Manager.Map.StickManPrepareAndJump();
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.JUMP)
                {
                    Manager.Map.SwitchStickManState(true);
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.FAIL_TURN)
                {
                    Manager.Map.Retry();
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.PASS)
                {
                    Manager.Map.LoadNextLevel();
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.END_ALL_LEVEL)
                {
                    Manager.Map.Restart();
                }
                else if (Manager.Map.GameState == Common.GAME_STATE.WATCH_VIDEO)
                {
                    Manager.Map.WatchVideoForExtraJump();
                }
            }
            else if (Manager.Game.CurrentState() == typeof(MainMenuState))
            {
                Manager.Game.CallState(typeof(GamePlayState));
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (Manager.Game.CurrentState() == typeof(GamePlayState))
            {
                if (Manager.Map.GameState == Common.GAME_STATE.JUMP)
                {
                    Manager.Map.SwitchStickManState(false);
                }
            }
        }
    }

    /// <summary>
    /// Only touch 0's phase decides press or release, but every active touch is checked against the
    /// UI. For example, a second finger resting on a button blocks a press by the first finger.
    /// </summary>
    void TouchInput()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                foreach (Touch touch in Input.touches)
                {
                    int fingerId = touch.fingerId;
                    if (EventSystem.current.IsPointerOverGameObject(fingerId))
                    {
                        return;
                    }
                }

                startPoint = Input.mousePosition;
                isDragging = true;

                if (Manager.Game.CurrentState() == typeof(GamePlayState))
                {
                    if (Manager.Map.GameState == Common.GAME_STATE.START)
                    {
                        Manager.Map.StickManPrepareAndJump();
                    }
                    else if (Manager.Map.GameState == Common.GAME_STATE.JUMP)
                    {
                        Manager.Map.SwitchStickManState(true);
                    }
                    else if (Manager.Map.GameState == Common.GAME_STATE.FAIL_TURN)
                    {
                        Manager.Map.Retry();
                    }
                    else if (Manager.Map.GameState == Common.GAME_STATE.PASS)
                    {
                        Manager.Map.LoadNextLevel();
                    }
                    else if (Manager.Map.GameState == Common.GAME_STATE.END_ALL_LEVEL)
                    {
                        Manager.Map.Restart();
                    }
                    else if (Manager.Map.GameState == Common.GAME_STATE.WATCH_VIDEO)
                    {
                        Manager.Map.WatchVideoForExtraJump();
                    }
                }
                else if (Manager.Game.CurrentState() == typeof(MainMenuState))
                {
                    Manager.Game.CallState(typeof(GamePlayState));
                }
                // Returning here means a press and a release of touch 0 are never both handled in
                // the same frame.
                return;
            }
        }

        if (Input.touchCount > 0)
        {
            // A touch that ends in the Canceled phase never reaches this branch, so no release is
            // sent for it.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (Manager.Game.CurrentState() == typeof(GamePlayState))
                {
                    if (Manager.Map.GameState == Common.GAME_STATE.JUMP)
                    {
                        Manager.Map.SwitchStickManState(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Setting either value clears isDragging, so a press recorded before the toggle does not carry
    /// over as a drag.
    /// </summary>
    public bool ActiveInput 
    {
        get { return isActive; }
        set {
            isActive = value;
            isDragging = false;
        }
    }

    /// <summary>
    /// Unity also sends a message of this name in the editor when the component is added or reset.
    /// The chained assignment zeroes swipeDelta first, then startPoint.
    /// </summary>
    void Reset()
    {
        startPoint = swipeDelta = Vector2.zero;
        isDragging = false;
    }
}

/// <summary>
/// Unity stores serialized enum fields by their integer value (0, 1, 2 here), so reordering these
/// members changes what saved components select.
/// </summary>
public enum InputMethod
{
    KeyBoardInput,
    MouseInput,
    TouchInput
}
