/*
 * On Start asks Firebase to check and fix its dependencies. It enables analytics collection only
 * when the result is Available, and otherwise prints an error.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class FirebaseManager : AbstractManager
{
    public override void OnInit() { }

    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    void Start()
    {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
                InitFirebase();
            else
                print("Error Init FireBase");
        });
    }

    void InitFirebase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }
}
