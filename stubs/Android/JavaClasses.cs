// Stand-ins for the Java classes that the app calls on the phone: the Unity activity, the permission
// system with its dialog, and the cloud image recognizer. Their answers reach the app as Java's
// UnitySendMessage does: GameObject.Find(name).SendMessage(method, text).
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static object currentActivity { get; } = new object();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            var go = GameObject.Find(gameObjectName);
            if (go == null) Debug.LogError("UnitySendMessage: no object " + gameObjectName);
            else go.SendMessage(methodName, message);
        }
    }
}

namespace be.renroro.requestpermission
{
    /// <summary>The phone's permissions; the ints follow SynapsePlugin.AndroidPermission's order.</summary>
    public static class PermissionGranter
    {
        static readonly HashSet<int> _granted = new HashSet<int>();
        /// <summary>The permission whose dialog is open, or null.</summary>
        public static int? Asking { get; private set; }

        public static bool checkPermission(int permission) => _granted.Contains(permission);

        public static void grantPermission(int permission)
        {
            if (_granted.Contains(permission)) Send(true);
            else Asking = permission;
        }

        /// <summary>The user's answer to the open dialog.</summary>
        public static void Answer(bool allow)
        {
            if (Asking == null) { Debug.Log("No permission dialog is open"); return; }
            if (allow) _granted.Add(Asking.Value);
            Asking = null;
            Send(allow);
        }

        /// <summary>The user takes every permission back in the phone's settings.</summary>
        public static void RevokeAll() { _granted.Clear(); Asking = null; }

        static void Send(bool granted) => com.unity3d.player.UnityPlayer.UnitySendMessage(
            "SynapsePlugin_listener", "permissionRequestCallbackInternal", granted ? "PERMISSION_GRANTED" : "PERMISSION_DENIED");
    }
}

namespace com.catchoom.test
{
    public class ImageRecoActivity
    {
        /// <summary>The id of what the camera sees, or null.</summary>
        public static string Seen { get; set; }
        string _objectName, _onResult, _onError;

        public static ImageRecoActivity CreateActivity(object activity, string objectName, string onResult, string onError, string onInitialized)
        {
            var created = new ImageRecoActivity { _objectName = objectName, _onResult = onResult, _onError = onError };
            com.unity3d.player.UnityPlayer.UnitySendMessage(objectName, onInitialized, "initialized");
            return created;
        }

        public void startscane()
        {
            if (Seen != null) com.unity3d.player.UnityPlayer.UnitySendMessage(_objectName, _onResult, Seen);
            else com.unity3d.player.UnityPlayer.UnitySendMessage(_objectName, _onError, "nothing recognized");
        }
    }
}
