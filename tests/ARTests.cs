/*
 * Tests of the AR scene, each driving the app with text commands through the base class's Do and
 * then checking the active scene, UI positions, analytics entries, camera focus mode and model
 * state. Model finds a model's ARVoiceModelManager, and Listening reports whether the first
 * PocketSphinx under the voice manager clone has a search set. Five of the seven tests begin with
 * OpenAR, which issues allow twice and waits 4 s, so they start inside the AR scene. The other two
 * walk the prompts and scene load themselves so they can check what happens in between.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityPocketSphinx;
using Vuforia;
using Xunit;
using Permissions = be.renroro.requestpermission.PermissionGranter;

public class ARTests : AppTest
{
    /// <summary>
    /// Model("BattleDroid") reads the ARVoiceModelManager on the object named BattleDroidModel.
    /// </summary>
    static ARVoiceModelManager Model(string name) => Get<ARVoiceModelManager>(name + "Model");
    /// <summary>
    /// Index 0 takes the first PocketSphinx under the clone or its children. ListeningTo is set by
    /// StartListening and cleared by StopRecognizer or DestroyRecognizer, so this is true only
    /// between those calls.
    /// </summary>
    static bool Listening => Find("AndroidVoiceManager(Clone)").GetComponentsInChildren<PocketSphinx>()[0].ListeningTo != null;

    [Fact]
    public void ARAsksCameraThenMicrophoneAndStartsVuforia()
    {
        Start();
        // The count is read first because VuforiaRuntime.Instance is static and the AppTest
        // constructor does not reset it, so Starts carries over from earlier tests.
        int starts = VuforiaRuntime.Instance.Starts;
        Do("press AppManager GoToAR", "allow");
        // Asking holds the code of the pending request. It must be RECORD_AUDIO after the first
        // allow, which shows the microphone is asked second.
        Assert.Equal((int)SynapsePlugin.AndroidPermission.RECORD_AUDIO, Permissions.Asking);
        Do("allow", "wait 0.5");
        Assert.Equal(starts + 1, VuforiaRuntime.Instance.Starts);
        // Within 0.5 s of the second allow the menu target has slid more than 100 units right.
        // After a refusal, RefusedMicrophoneKeepsTheMenu expects it at 0.
        Assert.True(Get<RectTransform>("MainMenuTarget00").anchoredPosition.x > 100);
        Do("wait 3");
        Assert.Equal("ar_scene", Scene);

        Do("press ARManager LoadScene main_scene", "wait 3", "press AppManager GoToAR");
        // On the second visit nothing is asked, because permissions granted earlier in the test
        // persist; they are revoked only in the AppTest constructor.
        Assert.Null(Permissions.Asking);
        Do("wait 3");
        Assert.Equal("ar_scene", Scene);
    }

    [Fact]
    public void RefusedMicrophoneKeepsTheMenu()
    {
        Start();
        // The second prompt is denied, so after 3 s the app must still be in main_scene with the
        // menu target unmoved.
        Do("press AppManager GoToAR", "allow", "deny", "wait 3");
        Assert.Equal("main_scene", Scene);
        Assert.Equal(0f, Get<RectTransform>("MainMenuTarget00").anchoredPosition.x);
    }

    [Fact]
    public void FoundModelTurnsVoiceOnAndLostTurnsItOff()
    {
        OpenAR();
        // OpenAR leaves continuous autofocus. The end of this test expects trigger autofocus once
        // help has been shown and closed.
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.Mode);
        Do("see BattleDroid", "wait 2");
        Assert.True(Logged("ARIcon", "BattleDroid"));
        Assert.Equal("BattleDroid", ARManager.ModelName);
        Assert.NotNull(Find("RecoIcon"));
        Assert.True(Listening);
        Assert.True(Get<Renderer>("BattleDroidBody").enabled);
        // At accepts a distance of up to 1 unit, so HelpButton must have slid to (1500, -960)
        // within 2 s of the find. Losing the target brings its x back to 0.
        At("HelpButton", 1500, -960);
        At("TutoButton", 0, -2000);

        Do("lose BattleDroid", "wait 2");
        Assert.Null(Find("RecoIcon"));
        Assert.False(Listening);
        Assert.False(Get<Renderer>("BattleDroidBody").enabled);
        At("HelpButton", 0, -960);

        // While help is displayed, finding a model leaves TutoButton at (0, 0). It returns to (0,
        // -2000) only after DisplayHelp false and a tap.
        Do("press ARManager DisplayHelp true", "wait 2");
        At("TutoButton", 0, 0);
        Do("see BattleDroid", "wait 2");
        At("TutoButton", 0, 0);
        Do("press ARManager DisplayHelp false", "tap", "wait 2");
        At("TutoButton", 0, -2000);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, CameraDevice.Instance.Mode);
    }

    [Fact]
    public void SecondModelFoundKeepsVoiceOn()
    {
        OpenAR();
        // No wait separates the two finds, so voice must stay on right after the second model is
        // seen while the first is still found.
        Do("see BattleDroid", "see R2D2");
        Assert.True(Listening);
        Assert.NotNull(Find("RecoIcon"));
    }

    [Fact]
    public void VoiceMovesTheModelOnItsGridAfterTheCooldown()
    {
        OpenAR();
        // The 3.1 s wait covers the cooldown after the find. Without it, the gauche command below
        // would not move the model to x -1.
        Do("see BattleDroid", "wait 3.1", "say va a gauche");
        Assert.Equal(-1, Model("BattleDroid").Pos.x);
        Assert.True(Model("BattleDroid").Controller.GetBool("left"));
        Assert.NotNull(Find("RecoNotification01"));
        Assert.True(Logged("Voice_commands_used", "gauche"));

        // Worked timing: the droite said straight after gauche and the one 2.5 s later are both
        // ignored, so x stays -1. After 0.6 s more (3.1 s in all) the third moves it to 0, which
        // puts the cooldown between 2.5 and 3.1 s.
        Do("say va a droite", "wait 2.5", "say va a droite");
        Assert.Equal(-1, Model("BattleDroid").Pos.x);
        Do("wait 0.6", "say va a droite");
        Assert.Equal(0, Model("BattleDroid").Pos.x);
        // The last accepted move was over 5 s ago, yet a command said straight after the new find
        // is ignored. So the cooldown counts from the find, not only from the last command.
        Do("lose BattleDroid", "wait 5", "see BattleDroid", "say va a gauche");
        Assert.Equal(0, Model("BattleDroid").Pos.x);

        // Two forward commands a full cooldown apart end at y 1, not 2, and the front animation
        // flag is off afterwards.
        Do("wait 3.1", "say va en avant", "wait 3.1", "say va en avant");
        Assert.Equal(1, Model("BattleDroid").Pos.y);
        Assert.False(Model("BattleDroid").Controller.GetBool("front"));
        // Back, then right twice, ends at (1, 0). Pos.ToString is compared, so the check depends
        // on Vector2Int's "(x, y)" format.
        Do("wait 3.1", "say va en arrière", "wait 3.1", "say va a droite", "wait 3.1", "say va a droite");
        Assert.Equal("(1, 0)", Model("BattleDroid").Pos.ToString());
        Assert.True(Logged("Voice_commands_used", "arriere"));
    }

    [Fact]
    public void OnlyTheBattleDroidAttacks()
    {
        OpenAR();
        // R2D2 does not answer mode attaque, so RecoNotification04 never appears. BattleDroid,
        // found after R2D2 is lost, answers it once the cooldown has passed.
        Do("see R2D2", "wait 3.1", "say mode attaque");
        Assert.Null(Find("RecoNotification04"));
        Do("lose R2D2", "see BattleDroid", "wait 3.1", "say mode attaque");
        Assert.NotNull(Find("RecoNotification04"));
        Assert.True(Model("BattleDroid").Controller.GetBool("action"));
        Assert.True(Model("BattleDroid").Blaster01.isPlaying);
        Assert.True(Logged("Voice_commands_used", "attaque"));
    }

    [Fact]
    public void ModelsSoundFollowTheirAnchorAndFadeIn()
    {
        Start();
        Do("press AppManager GoToAR", "allow", "allow");
        while (Scene != "ar_scene") Do("wait 0.1");
        var droid = Model("BattleDroid");
        var holo = droid.GetComponent<ARModelBehavior>();
        // During the fade, PointPosition's second child renders with the hologram material, its
        // _Alpha is partway and the model is scaled below 1. After 10 s the child has the classic
        // material, black emission and full scale.
        Assert.Same(holo.HoloMat, droid.PointPosition.GetChild(1).GetComponent<Renderer>().material);
        Assert.InRange(holo.HoloMat.GetFloat("_Alpha"), 0.01f, 0.9f);
        Assert.True(droid.transform.localScale.x < 1);
        Assert.NotNull(Find("FadeOutEffect"));
        Do("wait 2");
        Assert.Null(Find("FadeOutEffect"));
        // Sound starts after the fade: it is silent at 2 s, then playing 8 s later with a clip
        // taken from the model's own clips.
        Assert.False(droid.GetComponent<AudioSource>().isPlaying);
        Do("wait 8");
        Assert.True(droid.GetComponent<AudioSource>().isPlaying);
        Assert.Contains(droid.GetComponent<AudioSource>().clip, droid.clips);
        Assert.Same(holo.ClassicMat, droid.PointPosition.GetChild(1).GetComponent<Renderer>().material);
        Assert.Equal(Color.black, holo.ClassicMat.GetColor("_EmissionColor"));
        Assert.Equal(1f, droid.transform.localScale.x);

        // Worked example: hips moved to (0.3, 0.5, 0.2) give PointPosition (0.3, 0, 0.2) one 0.1 s
        // step later, with the height dropped. FreezePosition then shifts the model by the
        // opposite offset (-0.3, 0, -0.2) and zeroes PointPosition.
        droid.HipsBD.localPosition = new Vector3(0.3f, 0.5f, 0.2f);
        Do("wait 0.1");
        Assert.Equal(new Vector3(0.3f, 0, 0.2f), droid.PointPosition.localPosition);
        droid.FreezePosition();
        Assert.Equal(new Vector3(-0.3f, 0, -0.2f), droid.transform.localPosition);
        Assert.Equal(Vector3.zero, droid.PointPosition.localPosition);

        var r2 = Model("R2D2");
        r2.HipsBD.localPosition = new Vector3(0.1f, 0, 0);
        Do("wait 0.1");
        // R2D2's PointLerp has reached the hips' x of 0.1, to 3 decimals, within a single 0.1 s
        // wait.
        Assert.Equal(0.1f, r2.PointLerp.localPosition.x, 3);

        var bb8 = Get<BB8Behavior>("BB8Model");
        // With the ball tilted 3 degrees about x, the bonjour keyword moves BB8 forward along z
        // and shows the word in its text output.
        bb8.BallTransform.localEulerAngles = new Vector3(3, 0, 0);
        Do("wait 0.1", "press BB8Model KeywordReceived bonjour");
        Assert.True(bb8.transform.localPosition.z > 0);
        Assert.Equal("bonjour", bb8.textOutput.text);
    }

    [Fact]
    public void ArrowKeysSpinTheWheel()
    {
        OpenAR();
        // Thirty UpArrow presses give about 0.1. Sixty more give exactly 0.25 rather than the 0.3
        // a steady rate would reach, so the amount is held there. Ninety DownArrow presses return
        // it to about 0.
        for (int i = 0; i < 30; i++) Do("key UpArrow");
        var motion = Get<ExampleWheelController>("Wheel").motionVectorRenderer.material;
        Assert.Equal(0.1f, motion.GetFloat("_MotionAmount"), 2);
        for (int i = 0; i < 60; i++) Do("key UpArrow");
        Assert.Equal(0.25f, motion.GetFloat("_MotionAmount"));
        for (int i = 0; i < 90; i++) Do("key DownArrow");
        Assert.Equal(0f, motion.GetFloat("_MotionAmount"), 2);
    }

}
