// Stand-in for Firebase Analytics: each event is logged and kept in a list that a run or a test can read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        /// <summary>The events logged, in order (the stand-in keeps them).</summary>
        public static readonly List<(string name, Parameter[] parameters)> Logged = new List<(string, Parameter[])>();
        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
        public static void LogEvent(string name, string parameterName, string parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, int parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, double parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Logged.Add((name, parameters));
            Debug.Log("Firebase " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
        }

        public static void SetUserProperty(string name, string property) { Debug.Log("Firebase user property " + name + "=" + property); }
    }
}
