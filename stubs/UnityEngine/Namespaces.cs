// Stand-ins for the small Unity namespaces that src/ uses: SceneManagement, Analytics (events kept in a
// list), XR, VR, Scripting and PostProcessing's GraphicsUtils.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>The events sent, in order (the stand-in keeps them).</summary>
        public static readonly List<(string name, IDictionary<string, object> parameters)> Sent = new List<(string, IDictionary<string, object>)>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Sent.Add((customEventName, eventData));
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings { public static bool enabled { get; set; } }
}

namespace UnityEngine.VR
{
    public static class VRSettings { public static bool enabled { get; set; } }
}

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : System.Attribute { }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
