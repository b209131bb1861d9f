// Stands in for the ad service, which can't be had here: one rewarded video, loaded at once when
// requested, played to the end when shown, its reward handed to the screen that showed it.
using UnityEngine;

public class AdManager
{
    public static AdManager Instance = new AdManager();
    private bool loaded;

    public bool IsRewardBasedVideoAdReady() => loaded;

    public void RequestRewardBasedVideo() => loaded = true;

    public void ShowRewardBasedVideo()
    {
        if (!loaded)
        {
            return;
        }
        loaded = false;
        Debug.Log("rewarded video played to the end");
        if (Object.FindObjectOfType<Levels>() != null)
        {
            Global.levelScript.RewardForVideoAd();
        }
        else
        {
            Global.hintController.AddHint(1);
        }
    }
}
