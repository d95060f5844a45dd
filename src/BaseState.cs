/*
 * Contract for game states driven through lifecycle calls.
 */
using UnityEngine;

public abstract class BaseState : MonoBehaviour
{
  public abstract void OnActive();
  public abstract void OnDeactive();
  public abstract void OnPause();
  public abstract void OnUpdate();
}
