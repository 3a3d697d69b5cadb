/*
 * A single eagerly built instance holds scene names as static fields, and its constructor sets the
 * current scene to "intro" and clears the loading scene.
 */
using UnityEngine;


public sealed class GlobalManager
{
    private static readonly GlobalManager _instance = new GlobalManager();
    public static string CurrentScene;
    public static string LoadingScene;

    private GlobalManager()
    {
        Debug.Log("Init global manager ");
        CurrentScene = "intro";
        LoadingScene = string.Empty;
        
    }

    public static GlobalManager Instance
    {
        get
        {
            return _instance;
        }
    }
}
