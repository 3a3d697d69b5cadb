using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;
using Vuforia;

/// <summary>
/// Base class for scene managers handling scene transitions
/// </summary>
public abstract class RenroroSceneManager : MonoBehaviour
{
    #region Public Fields

    #endregion //Public Fields

    #region Protected Fields
    /// <summary>
    /// The loading pannel
    /// </summary>
    public TargetPosition LoadingPannel;

    /// <summary>
    /// The text loading
    /// </summary>
    public GameObject TextLoading;
    /// <summary>
    /// The unloading images
    /// </summary>
    public Image[] UnloadingImages;


    /// <summary>
    /// The easy our boolean
    /// </summary>
    protected bool easyOut = false;

    /// <summary>
    /// The waiting for loading pannel
    /// </summary>
    protected bool _waitingForLoadingPannel = false;

    /// <summary>
    /// The lerp our
    /// </summary>
    protected float lerpOut = 0.2f;
    #endregion //Protected Fields

    #region Private Fields
    /// <summary>
    /// The loading scene
    /// </summary>
    private string _LoadingScene = string.Empty;
    #endregion //Private Fields

    #region Properties
    #endregion

    #region MonoBehaviour Methods
    /// <summary>
    /// On Start methods for Unity, executes before any Update methods
    /// </summary>
    protected virtual void Start()
    {
        print("subscribed");
        // Records the active scene name so GlobalManager reflects the scene just loaded.
        if (GlobalManager.CurrentScene != SceneManager.GetActiveScene().name)
        {
            GlobalManager.CurrentScene = SceneManager.GetActiveScene().name;
        }
    }

    #endregion

    #region Public Methods

    #endregion

    #region Private Methods

    /// <summary>
    /// Waits for the loading pannel before changing scene
    /// </summary>
    protected System.Collections.IEnumerator WaitAndLeave()
    {
        // Static event, so it holds this instance until LoadingPannelDone unsubscribes.
        // _waitingForLoadingPannel must be true before this starts, or the loop exits at once.
        TargetPosition.TargetReached += LoadingPannelDone;
        print("start waiting");
        while (_waitingForLoadingPannel)
        {
            yield return new WaitForEndOfFrame();
        }
        print("waiting done");
        yield return new WaitForSeconds(0.1f);
        print(_LoadingScene);
        // An empty scene name falls back to main_scene.
        if (_LoadingScene != string.Empty)
        {
            SceneManager.LoadScene(_LoadingScene);
        }
        else
        {
            SceneManager.LoadScene("main_scene");
        }
    }

    /// <summary>
    /// Called when [loading pannel done].
    /// </summary>
    /// <param name="name">The name.</param>
    protected void LoadingPannelDone(string name)
    {
        print("Loading done, removing callback. GO :" + name);
        _waitingForLoadingPannel = false;
        // Unsubscribes inside the handler, so only the first TargetReached event ends the wait.
        TargetPosition.TargetReached -= LoadingPannelDone;
    }

    /// <summary>
    /// Loads the scene.
    /// </summary>
    /// <param name="scene">The scene.</param>
    public void LoadScene(string scene)
    {
        //We store for which scene we are
        _LoadingScene = scene;
        //Depending on scene, we react
        switch (scene)
        {
            // Channels are byte values divided by 255 to fit Color's 0 to 1 range.
            case "ar_scene":
            {
                    foreach (var uiImage in UnloadingImages)
                    {
                        uiImage.color = new Color(254f / 255f, 198f / 255f, 9f / 255f);
                    }
                    TextLoading.GetComponent<Text>().color = new Color(0, 0, 0);
                    // Vuforia is initialized before leaving, so AR scenes start with the camera
                    // runtime requested.
                    VuforiaRuntime.Instance.InitVuforia();
                    Leave(true);
                    break;
            }
            case "ar_scan_scene":
            {
                    foreach (var uiImage in UnloadingImages)
                    {
                        uiImage.color = new Color(254f / 255f, 198f / 255f, 9f / 255f);
                    }
                    TextLoading.GetComponent<Text>().color = new Color(0, 0, 0);
                    VuforiaRuntime.Instance.InitVuforia();
                    Leave(true);
                    break;
            }
            case "collection_scene":
            {
                    foreach (var uiImage in UnloadingImages)
                    {
                        uiImage.color = new Color(241f / 255f, 80f / 255f, 13f / 255f);
                    }
                    TextLoading.GetComponent<Text>().color =  new Color(255f/255f,255f/255f,255f/255f);
                    // This scene uses its own panel colour and white loading text.
                    Leave(true);

                    break;
            }

            case "main_scene":
            {
                    foreach (var uiImage in UnloadingImages)
                    {
                        uiImage.color = new Color(254f / 255f, 198f / 255f, 9f / 255f);
                    }
                    TextLoading.GetComponent<Text>().color = new Color(0, 0, 0);
                    // Leaves without the loading display.
                    Leave(false);
                break;
            }
            // Unknown names only recolour the panel. Leave is never called, though _LoadingScene
            // keeps the name.
            default:
            {
                    foreach (var uiImage in UnloadingImages)
                    {
                        uiImage.color = new Color(254f / 255f, 198f / 255f, 9f / 255f);
                    }
                    TextLoading.GetComponent<Text>().color = new Color(0, 0, 0);
                break;
            }
        }
    }

    /// <summary>
    /// Leaves this scene.
    /// </summary>
    /// <param name="displayLoading">if set to <c>true</c> [display loading].</param>
    protected virtual void Leave(bool displayLoading = false)
    {
        // The base only logs; subclasses override Leave to do the scene change.
        print("Leave Base");
    }
    #endregion //Private Methods
}
