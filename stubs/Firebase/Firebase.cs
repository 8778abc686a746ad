// Stand-in for Firebase (Firebase, Firebase.Analytics): dependencies are available, analytics calls print what would be sent.
using System.Globalization;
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
        public static DependencyStatus CheckDependencies()
        {
            // This stub always returns Available, unlike the real check, which inspects the
            // device.
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            return Task.CompletedTask;
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string text;

        public Parameter(string name, string value) { text = name + "=" + value; }
        public Parameter(string name, long value) { text = name + "=" + value; }
        public Parameter(string name, double value) { text = name + "=" + value.ToString(CultureInfo.InvariantCulture); }

        public override string ToString()
        {
            return text;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            UnityEngine.Debug.Log("Firebase analytics collection enabled=" + enabled);
        }

        public static void SetUserProperty(string name, string property)
        {
            UnityEngine.Debug.Log("Firebase user property " + name + "=" + property);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            // This stub only prints to the console, while the real LogEvent sends the event to
            // Analytics.
            UnityEngine.Debug.Log("Firebase event " + name + ": " + string.Join(", ", (object[])parameters));
        }
    }
}
