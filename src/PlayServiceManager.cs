/*
 * Signs the local user in through Unity's Social API and opens the achievements UI once the user
 * is signed in.
 */
using UnityEngine;

public class PlayServiceManager : MonoBehaviour
{
  private bool isConnectToGooglePlayServices;
  public bool IsReady { get => isConnectToGooglePlayServices; }
  public void Init()
  {
    ConnectToGoogleServices();
  }

  private bool ConnectToGoogleServices()
  {
    isConnectToGooglePlayServices = false;
    if (!Social.localUser.authenticated)
    {
      // Authenticate reports back through a callback, so IsReady turns true only once that
      // callback reports success, not when Init returns.
      Social.localUser.Authenticate((bool success) =>
      {
        isConnectToGooglePlayServices = success;
        Debug.Log("Sign in result: " + success.ToString());
      });
    }

    return isConnectToGooglePlayServices;
  }

  public void OpenAchievement()
  {
    if (Social.localUser.authenticated)
    {
      Social.ShowAchievementsUI();
    }
    else
    {
      Debug.Log("Achievement error");
    }
  }
}
