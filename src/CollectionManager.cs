/*
 * Leaving the collection scene unhooks scroller and background events, slides the loading panel
 * and header away, and then waits in WaitAndLeave.
 */
using UnityEngine;

public class CollectionManager : RenroroSceneManager
{
    public TargetPosition Header;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Leave(bool displayLoading = false)
    {

        // The background's handler is removed from the static OnFocusGained event here, before the
        // scene goes.
        ContentScroller.INSTANCE.DeleteEvents();
        ContentScroller.INSTANCE.Background.DeleteEvents();
        TextLoading.SetActive(displayLoading);
        LoadingPannel.SendCallBack = true;
        LoadingPannel.LerpSpeed = lerpOut;
        LoadingPannel.EasyOut = easyOut;
        LoadingPannel.SetTarget(new Vector2(0, 0), new Vector2(0, 2800), TargetPosition.TargetReachedAction.Nothing);
        Header.SetTarget(new Vector2(-1000, 0), TargetPosition.TargetReachedAction.Nothing, 0f);
        _waitingForLoadingPannel = true;



        StartCoroutine(WaitAndLeave());
    }

}
