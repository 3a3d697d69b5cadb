using System;
using be.renroro.requestpermission;
using com.catchoom.test;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, empty PlayerPrefs, no permission granted and no analytics yet,
/// with the host's scenes; the project's own static state lives on as in the app. A script's exception
/// fails the test.
/// </summary>
public abstract class AppTest : IDisposable
{
    protected AppTest()
    {
        Engine.Reset();
        PermissionGranter.RevokeAll();
        ImageRecoActivity.Seen = null;
        FirebaseAnalytics.Logged.Clear();
        Analytics.Sent.Clear();
        SystemInfo.systemMemorySize = 4096;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    public void Dispose() => Assert.Empty(Engine.Exceptions);

    /// <summary>main_scene as after the phone's intro scene; the splash is shortened unless asked for.</summary>
    protected static void Start(bool wholeSplash = false)
    {
        GlobalManager.CurrentScene = "intro";
        SceneManager.LoadScene("main_scene");
        Engine.Frame();
        if (!wholeSplash) Do("wait 6.2", "press AppManager AccelerateTimer 5", "wait 1");
    }

    protected static void OpenCollection() { Start(); Do("press AppManager GoToCollection", "allow", "wait 3"); }
    protected static void OpenAR() { Start(); Do("press AppManager GoToAR", "allow", "allow", "wait 4"); }
    protected static void OpenScan() { Start(); Do("press AppManager GoToCardScan", "allow", "wait 3"); }

    protected static void Do(params string[] commands) { foreach (var command in commands) Commands.Execute(command); }
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<Text>(name).text;
    protected static void At(string name, float x, float y) =>
        Assert.InRange((Get<RectTransform>(name).anchoredPosition - new Vector2(x, y)).magnitude, 0, 1);
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static bool Logged(string parameter, string value) =>
        FirebaseAnalytics.Logged.Exists(e => e.parameters[0].Name == parameter && (string)e.parameters[0].Value == value);
}
