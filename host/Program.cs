using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the app as the phone does after its intro scene: main_scene loads, then each line of standard
/// input is a command of the user's hands, camera and voice (see Commands), with one frame after each.
/// PlayerPrefs, and with them the saved collection, live in PlayerPrefs.txt in the program's folder.
/// </summary>
public static class Program
{
    public static void Main()
    {
        PlayerPrefs.file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        Scenes.Register();
        SceneManager.LoadScene("main_scene");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
            Commands.Execute(line);
    }
}
