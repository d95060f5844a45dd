// Stand-in for Firebase and Firebase Analytics (Firebase, Firebase.Analytics): the dependency check
// answers Available from a worker thread; analytics, once collection is on, keeps each event logged
// and prints it on one line, name and parameter, as it prints the user id.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Answers Available every time, whereas the real check can report a dependency that is
            // missing or cannot be fixed.
            return Task.Run(() => DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public static readonly string UserPropertySignUpMethod = "sign_up_method";
        public static readonly string EventLevelStart = "level_start";
        public static readonly string EventLevelEnd = "level_end";
        public static readonly string ParameterItemName = "item_name";
        public static readonly string ParameterContent = "content";

        static volatile bool collectionEnabled;

        public static List<string> Events { get; } = new List<string>();

        internal static void Reset()
        {
            collectionEnabled = false;
            Events.Clear();
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collectionEnabled = enabled;
        }

        public static void SetUserProperty(string name, string property)
        {
        }

        public static void SetUserId(string userId)
        {
            Console.WriteLine("Analytics: user id " + userId);
        }

        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
        }

        public static void LogEvent(string name, Parameter parameter)
        {
            // Drops every event until collection is switched on, whereas the real Firebase
            // collects by default.
            if (!collectionEnabled)
            {
                return;
            }
            string line = name + " " + parameter.name + "=" + parameter.value;
            Events.Add(line);
            Console.WriteLine("Analytics: " + line);
        }
    }
}
