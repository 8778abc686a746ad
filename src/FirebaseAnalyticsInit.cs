/*
 * Checks Firebase dependencies 0.2 s after Start. If they are available, it enables analytics
 * collection and sets the sign-up method user property. Otherwise it asks Firebase to fix the
 * dependencies and checks again in the continuation, initialising on success and logging the
 * failure only when debug is set.
 */
using System.Collections;
using Firebase;
using UnityEngine;

public class FirebaseAnalyticsInit : MonoBehaviour
{
    /// <summary>
    /// Stays unavailable until the first check runs.
    /// </summary>
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    public bool debug;

    // When the app starts, check to make sure that we have
    // the required dependencies to use Firebase, and if not,
    // add them if possible.
    void Start()
    {
        StartCoroutine(Initialize());
    }

    private IEnumerator Initialize()
    {
        yield return new WaitForSeconds(.2f);
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            // ContinueWith runs the callback when the fix task completes, and with the default
            // scheduler this can be on a thread other than Unity's main thread.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    if (debug)
                    {
                        Debug.LogError(
                            "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                }
            });
        }
        else
        {
            InitializeFirebase();
        }

        // The coroutine does not wait for the fix task; it ends one frame later even if the fix is
        // still pending.
        yield return null;
    }

    void InitializeFirebase()
    {
        if (debug)
        {
            Debug.Log("Enabling data collection.");
        }
        Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        if (debug)
        {
            Debug.Log("Set user properties.");
        }
        // Set the user's sign up method.
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty(
            Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod,
            "Google");
    }
}
