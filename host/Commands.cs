using System;
using System.Globalization;
using System.Linq;
using be.renroro.requestpermission;
using com.catchoom.test;
using UnityEngine;
using UnityEngine.UI;
using UnityPocketSphinx;
using Vuforia;

/// <summary>
/// The user's commands: wait, press, tap, key, see, lose, say, allow, deny and show. Game time moves by
/// one frame after each command, and more with wait.
/// </summary>
public static class Commands
{
    public static void Execute(string line)
    {
        var words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "": return;
            case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
            case "press": Press(rest.Split(' ', 3)); break;
            case "tap": Input.Tap(); break;
            case "key": Input.Press(Enum.Parse<KeyCode>(rest)); break;
            case "see": Camera(rest, TrackableBehaviour.Status.TRACKED); break;
            case "lose": Camera(rest, TrackableBehaviour.Status.NO_POSE); break;
            case "say": PocketSphinx.Hear(rest); break;
            case "allow": PermissionGranter.Answer(true); break;
            case "deny": PermissionGranter.Answer(false); break;
            case "show": Show(rest); break;
            default: Console.WriteLine("unknown command: " + words[0]); return;
        }
        Engine.Frame();
    }

    /// <summary>What a button does: SendMessage, the argument converted to the method's parameter type.</summary>
    static void Press(string[] args)
    {
        var go = GameObject.Find(args[0]);
        if (go == null) { Console.WriteLine("no active object " + args[0]); return; }
        if (args.Length < 3) { go.SendMessage(args[1]); return; }
        var method = go.GetComponentsInChildren<MonoBehaviour>().Where(c => c.gameObject == go)
            .Select(c => GameObject.FindMethod(c.GetType(), args[1], true)).FirstOrDefault(m => m != null && m.GetParameters().Length == 1);
        var type = method?.GetParameters()[0].ParameterType ?? typeof(string);
        go.SendMessage(args[1], type.IsEnum ? Enum.Parse(type, args[2]) : Convert.ChangeType(args[2], type, CultureInfo.InvariantCulture));
    }

    /// <summary>The camera sees or loses a Vuforia target of that name; the cloud recognizer sees the same.</summary>
    static void Camera(string name, TrackableBehaviour.Status status)
    {
        if (status == TrackableBehaviour.Status.TRACKED) ImageRecoActivity.Seen = name;
        else if (ImageRecoActivity.Seen == name) ImageRecoActivity.Seen = null;
        var target = GameObject.Find(name)?.GetComponent<TrackableBehaviour>();
        if (target != null) target.SetStatus(status);
    }

    static void Show(string name)
    {
        var go = GameObject.Find(name);
        if (go == null) { Console.WriteLine(name + ": not active"); return; }
        string seen = name + ": active" + Seen(go);
        if (go.transform is RectTransform rt) seen += ", at " + rt.anchoredPosition;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            var child = go.transform.GetChild(i).gameObject;
            if (child.activeSelf && Seen(child) != "") seen += "; " + child.name + Seen(child);
        }
        Console.WriteLine(seen);
    }

    /// <summary>An object's text, image and button, as the user sees them.</summary>
    static string Seen(GameObject go)
    {
        string seen = "";
        var text = go.GetComponent<Text>();
        if (text != null) seen += ", text \"" + text.text + "\"";
        var image = go.GetComponent<Image>();
        if (image != null && image.enabled) seen += ", sprite " + (image.sprite == null ? "none" : image.sprite.name) + ", fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        var button = go.GetComponent<Button>();
        if (button != null) seen += button.interactable ? ", interactable" : ", not interactable";
        return seen;
    }
}
