/*
 * Wraps a Java permission helper class behind static calls so the game can check for and ask for
 * Android permissions. GrantPermission and CheckPermission each call initialize on first use,
 * which makes sure a single persistent listener object exists and loads the Java class. The
 * permission is handed to Java as the enum's integer position. A reply arrives as a string at
 * permissionRequestCallbackInternal, which turns it into a bool for PermissionRequestCallback.
 */
using UnityEngine;

public class SynapsePlugin : MonoBehaviour
{



    private const string PLUGIN_LISTENER_NAME = "SynapsePlugin_listener";
    private static SynapsePlugin instance;
    private static bool initialized = false;
    private static AndroidJavaClass PermissionGranterClass;
    private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
    private const string PERMISSION_DENIED = "PERMISSION_DENIED";


    /// <summary>
    /// Set this before calling GrantPermission so the reply has somewhere to go; it stays null by
    /// default and the reply is then dropped.
    /// </summary>
    public static System.Action<bool> PermissionRequestCallback = null;
    public static void GrantPermission(AndroidPermission permission)
    {
        print("asking for permission : " + permission.ToString());
        if (!initialized)
            initialize();
        // The enum's integer value is passed, so WRITE_EXTERNAL_STORAGE goes as 0 and RECORD_AUDIO
        // as 4.
        PermissionGranterClass.CallStatic("grantPermission", (int)permission);
    }

    public static bool CheckPermission(AndroidPermission permission)
    {
        print("check for permission : " + permission.ToString());
        if (!initialized)
            initialize();
        bool value = PermissionGranterClass.CallStatic<bool>("checkPermission", (int)permission);
        if (value) {
            print("Get " + permission.ToString() + " permission");
            return true;
        } else {
            print("Don't get " + permission.ToString() + " permission");
            return false;
        }
    }





    /// <summary>
    /// Reordering or inserting members changes the integers sent to Java, so new entries belong at
    /// the end.
    /// </summary>
    public enum AndroidPermission
    {
        WRITE_EXTERNAL_STORAGE,
        CAMERA,
        INTERNET,
        ACCESS_NETWORK_STATE,
        RECORD_AUDIO
    }

    public static void initialize()
    {
        // Also resets GlobalManager.CurrentScene to "intro" on every call, not only the first.
        GlobalManager.CurrentScene = "intro";
        if (instance == null)
        {
            // AddComponent runs Awake at once, so the new component already sets instance and the
            // listener name before the assignment below.
            var go = new GameObject();
            go.name = PLUGIN_LISTENER_NAME;
            instance = go.AddComponent<SynapsePlugin>();
        }
        PermissionGranterClass = new AndroidJavaClass("be.renroro.requestpermission.PermissionGranter");
        initialized = true;
    }

    public void Awake()
    {
        // The object survives scene loads; a duplicate is destroyed just after, and Destroy only
        // takes effect at the end of the frame.
        DontDestroyOnLoad(this.gameObject);

        if (instance == null)
        {
            instance = this;
        }
        else
            Destroy(this.gameObject);

        // Forces the fixed listener name even on an object placed in a scene under another name.
        if (name != PLUGIN_LISTENER_NAME)
        {
            name = PLUGIN_LISTENER_NAME;
        }

    }

    private void permissionRequestCallbackInternal(string message)
    {
        print("message :" + message);
        // Only the exact PERMISSION_GRANTED text counts as granted; PERMISSION_DENIED or any other
        // string gives false.
        bool isgranted = (message == PERMISSION_GRANTED);
        if (PermissionRequestCallback != null)
            PermissionRequestCallback(isgranted);
    }


}
