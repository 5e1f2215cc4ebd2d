// Stand-in for the ad service: it shows no video and rewards as a fully watched one would.
using UnityEngine;

public class ServicesManager : MonoBehaviour
{
    public static ServicesManager instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowRewardedVideoAdAdmob(System.Action onReward)
    {
        Debug.Log("Rewarded video watched");
        onReward();
    }
}
