/*
 * Exercises pieces directly, without booting a scene: the card unlock bookkeeping, a per-shader
 * material cache and the iOS voice callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>The parts that nothing in the app's scenes creates or calls, and the unlock rule.</summary>
public class PartsTests : AppTest
{
    [Fact]
    public void CardIsSavedZeroBasedAndCountedOnce()
    {
        // Card "3" is stored under key "2" and becomes the last unlocked shell; a second unlock
        // returns false and the total stays 1.
        Assert.True(ApplicationData.Instance.SetCardUnlocked("3"));
        Assert.Equal(1, PlayerPrefs.GetInt("2"));
        Assert.Equal(2, ApplicationData.LastUnlockedShell);
        Assert.False(ApplicationData.Instance.SetCardUnlocked("3"));
        Assert.Equal(1, ApplicationData.Instance.GetTotalCollected());
    }

    [Fact]
    public void MaterialFactoryKeepsOneMaterialPerShader()
    {
        // The shader must exist before Get, because an unknown name throws ArgumentException.
        Shader.Create("Hidden/Post FX/Uber Shader");
        var factory = new MaterialFactory();
        var material = factory.Get("Hidden/Post FX/Uber Shader");
        Assert.Same(material, factory.Get("Hidden/Post FX/Uber Shader"));
        Assert.Equal("PostFX - Uber Shader", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Nothing"));
        // Dispose destroys the cached material by the next frame, after which Get builds a new
        // instance.
        factory.Dispose();
        Engine.Frame();
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Hidden/Post FX/Uber Shader"));
    }

    [Fact]
    public void IOSCallbacksReachTheVoiceActions()
    {
        var voice = new GameObject("IOSVoiceManager", typeof(IOSVoiceManager)).GetComponent<IOSVoiceManager>();
        bool initialized = false;
        string heard = null;
        voice.OniOSInitializedVoiceRecognition += () => initialized = true;
        voice.OniOSKeyWordRecognized += word => heard = word;
        // SendMessage reaches the handlers by name, and OnResult passes the heard text through
        // unchanged.
        voice.gameObject.SendMessage("OnInitializeSuccess");
        voice.gameObject.SendMessage("OnResult", "va a gauche");
        Assert.True(initialized);
        Assert.Equal("va a gauche", heard);
    }
}
