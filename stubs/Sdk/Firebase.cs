// Stand-in for the Firebase Unity SDK (app and analytics): dependencies are always Available, and
// the analytics switch is printed and kept in CollectionEnabled.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        // Volatile: FirebaseManager sets it from a ContinueWith, on a thread-pool thread.
        private static volatile bool collectionEnabled;

        public static bool CollectionEnabled => collectionEnabled;

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collectionEnabled = enabled;
            UnityEngine.Debug.Log("[Firebase] SetAnalyticsCollectionEnabled " + enabled);
        }

        public static void Reset()
        {
            collectionEnabled = false;
        }
    }
}
