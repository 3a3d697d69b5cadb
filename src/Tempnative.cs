/*
 * Starts a native Android image-recognition activity and turns the identifier it reports back into
 * a card name shown in a Text. StartPlugin or StartPlugin2 builds the Java object, passing Unity's
 * current activity, this GameObject's name and the names of three handler methods as strings.
 * Onbuttonclick then asks that object to scan, and results come in through OnResultFound, which
 * looks the identifier up in DictCards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Tempnative : MonoBehaviour
{

    AndroidJavaObject _ImageRecoActivityObj;
    /// <summary>
    /// Filled in Start; a lookup before Start has run finds no dictionary.
    /// </summary>
    Dictionary<string, string> DictCards;
    public Text output;

    // Use this for initialization
    void Start()
    {

        // Dictionary.Add throws on a repeated key, so each identifier may appear only once.
        DictCards = new Dictionary<string, string>();
        DictCards.Add("1e927033fb4d4c55b04ed299bd994ae4", "Card04_Padme");
        DictCards.Add("c29d3ad0dcd341e9bef89d6f3282270c", "Card06_ObiWanKenobi");
        DictCards.Add("ef624bbe8d76434887be57d33f298760", "Card07_JarJarBinks");
        DictCards.Add("4c9fd973349e4f10a954783f5876faa4", "Card11_Emperor");
        DictCards.Add("54b5a99914ff47fa932f6906df90fe7f", "Card12_DarthMaul");
        DictCards.Add("5b5406a8265c45eca7fcddf259b4c0eb", "Card13_BobaFett");
        DictCards.Add("093dafca242b4782b91b17653e48c9b1", "Card14_CountDooku");
        DictCards.Add("bffad6c23e6c42b3aec90f2e9225ebc6", "Card15_GeneralGrievous");
        DictCards.Add("2e01dee79ecb4015a07f74dca62a971f", "Card16_GrandMoffTarkin");
        DictCards.Add("8b5b1c4b2a6a47f6a1e66c4e39b78330", "Card17_Greedo");
        DictCards.Add("587b4228c8c1433a8cfbebe6fe7202c6", "Card18_JangoFett");
        DictCards.Add("74e0038b7fe0496c98d5d90b643e8d06", "Card19_Jawa");
        DictCards.Add("d75efca1b21041088e5a7999b83a11d9", "Card21_Ronto");
        DictCards.Add("e7db698ef4954c0ca5054be199c062e1", "Card22_Dewback");
        DictCards.Add("ca58b2b7193943358f5b06799139693d", "Card23_MaxRebo");
        DictCards.Add("cf7c80f5debb43f990c92f226ba8db35", "Card25_Sebulba");
        DictCards.Add("434f22644a6742428880094555ab800e", "Card37_R2D2");
        DictCards.Add("3fab34b3ce6a4dbbb6bda4db3cbc9958", "Card38_C3P0");
        DictCards.Add("5e2f44abf1cc45db8b76c0e9de5a19ef", "Card39_BB8");
        DictCards.Add("edfa3898ce304c4095a42f7c02b83b30", "Card60_FirstOrderStormtrooper");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnResultFound(string result)
    {
        string model = string.Empty;
        // The key must match exactly, case included; an unknown identifier only prints a message
        // and leaves the displayed text as it was.
        if (DictCards.TryGetValue(result, out model))
        {
            print(model);
            output.text = model;
        }
        else print("Not in dictionary");
    }

    public void OnError(string result)
    {
    }

    public void OnInitializedName(string result)
    {

    }

    /// <summary>
    /// _ImageRecoActivityObj is set only by StartPlugin or StartPlugin2, so one of them must run
    /// before this.
    /// </summary>
    public void Onbuttonclick()
    {
        _ImageRecoActivityObj.Call("startscane");
    }


    public void StartPlugin()
    {
        print("~~~~~~~~~~~~~~~~~~~~~~~Start plugin");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Unity's player class exposes the running Android activity through this static field,
        // which the native object needs as its host.
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass imageRecoActivityClass = new AndroidJavaClass("com.catchoom.test.ImageRecoActivity");
        // The handler names and this GameObject's name are passed as plain strings, so renaming
        // the object or these methods breaks the link.
        _ImageRecoActivityObj = imageRecoActivityClass.CallStatic<AndroidJavaObject>("CreateActivity", currentActivity, transform.name, "OnResultFound", "OnError", "OnInitializedName");
    }


    /// <summary>
    /// Same steps as StartPlugin without the log line.
    /// </summary>
    public void StartPlugin2()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass imageRecoActivityClass = new AndroidJavaClass("com.catchoom.test.ImageRecoActivity");
        _ImageRecoActivityObj = imageRecoActivityClass.CallStatic<AndroidJavaObject>("CreateActivity", currentActivity, transform.name, "OnResultFound", "OnError", "OnInitializedName");
    }
}
