/*
 * Plays the rewarded video ad only if ready; otherwise the call does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardVideo : MonoBehaviour
{
    public void ShowRewardVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo");
        }
    }
}
