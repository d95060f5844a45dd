/*
 * Starts Firebase asynchronously and sends analytics events once it is ready. Init begins a
 * dependency check. Its continuation configures analytics (collection, user properties and session
 * durations) and only then sets firebaseInitialized. Each logging method returns early while that
 * flag is false, so events sent before setup finishes are dropped.
 */
using UnityEngine;
using Firebase.Analytics;
using System;
using Firebase;

public class FirebaseManager : MonoBehaviour
{
    protected bool firebaseInitialized = false;
    public void Init()
    {
        FeatureInit();
	}

    private void FeatureInit()
    {
        var dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
        // The continuation runs when the check finishes; only an Available result configures
        // analytics, and any other result is logged as an error.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                AnalyticInit();
                firebaseInitialized = true;
            }
            else
            {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    private void AnalyticInit()
    {
        
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        

        Debug.Log("Set user properties.");
        // Set the user's sign up method.
        FirebaseAnalytics.SetUserProperty(
          FirebaseAnalytics.UserPropertySignUpMethod,
          "Google");
        // Set the user ID.
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);

        
        // Set default session duration values.
        FirebaseAnalytics.SetMinimumSessionDuration(new TimeSpan(0, 0, 10));
        FirebaseAnalytics.SetSessionTimeoutDuration(new TimeSpan(0, 30, 0));
    }


    public void LogLevelStart(int id)
    {
        if (!firebaseInitialized)
        {
            return;
        }
        // The level id is sent as a string item name, so level 5 is logged as "5".
        FirebaseAnalytics.LogEvent(
                      FirebaseAnalytics.EventLevelStart,
                      new Parameter(
                        FirebaseAnalytics.ParameterItemName, id.ToString()));
    }

    public void LogLevelComplete(int id)
    {
        if (!firebaseInitialized)
        {
            return;
        }
        FirebaseAnalytics.LogEvent(
                      FirebaseAnalytics.EventLevelEnd,
                      new Parameter(
                        FirebaseAnalytics.ParameterItemName, id.ToString()));
    }

    public void LogEvent(string content)
    {
        if (!firebaseInitialized)
        {
            return;
        }

        // The same string is used both as the event name and as its content parameter.
        FirebaseAnalytics.LogEvent(
                      content,
                      new Parameter(FirebaseAnalytics.ParameterContent, content));
        

    }



}
