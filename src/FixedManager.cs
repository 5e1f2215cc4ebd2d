/*
 * Keeps a persistent energy count that regenerates by one unit every timeCount seconds until it
 * reaches 5. Start credits the units earned since the stored timestamp, then runs a
 * CountDownManager while energy is below 5. Its callback, CountTimeCall, adds a unit and restarts
 * the countdown. SubtractPower spends energy before a level loads, or opens the free panel
 * instead. That panel leads through a rewarded ad to FuHuo, which refills energy and loads the
 * stored scene. Update ticks TimeManager every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FixedManager : MonoBehaviour
{
    public static FixedManager instance;
    public Text countText;
    public GameObject reward;
    public GameObject free;

    public Animator powerAnimator;
    public GameObject powerEffect;
    public GameObject endEffect;
    public int timeCount = 300;
    private CountDownManager countBuffTime = null;
    private string loadSceneName="lv1";
    private void Awake()
    {
        instance = this;
        // Kept across scene loads so the energy display and its countdown survive level changes.
        // instance points to the most recent Awake.
        DontDestroyOnLoad(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        System.TimeSpan timeNow = new System.TimeSpan(System.DateTime.Now.Ticks);
        System.TimeSpan timeLast = new System.TimeSpan(Prefs.CurTimeCount);
        // Duration makes the elapsed time positive even if the clock moved backwards. For example,
        // 750 s elapsed with timeCount 300 credits 2 units, and the first countdown starts at 300
        // − 150 = 150 s.
        System.TimeSpan timePassed = timeNow.Subtract(timeLast).Duration();

        Prefs.CurPower += (int)(timePassed.TotalSeconds/ timeCount);
        // The timestamp is reset so that the same elapsed time is not credited again on the next
        // start.
        Prefs.CurTimeCount = System.DateTime.Now.Ticks;
        if (Prefs.CurPower < 5)
        {
            countText.gameObject.SetActive(true);
            countBuffTime = new CountDownManager(timeCount-(int)(timePassed.TotalSeconds% timeCount), countText, TimeFormat.None_M_S, CountTimeCall);
            countBuffTime.RegisterTriggerTime(1);
        }
        else
            countText.gameObject.SetActive(false);
        ShowPower();
    }
    // Update is called once per frame
    void Update()
    {
        TimeManager.GetManager().Update();
    }

    private void OnDestroy()
    {
        if (countBuffTime != null)
            countBuffTime.UnRegisterTriggerTime();
    }
    /// <summary>
    /// Runs when a countdown finishes. It adds one unit and restarts a full countdown while energy
    /// stays below 5; otherwise it hides the timer text.
    /// </summary>
    public void CountTimeCall()
    {
        Prefs.CurTimeCount = System.DateTime.Now.Ticks;
        countBuffTime.UnRegisterTriggerTime();
        Prefs.CurPower++;
        if (Prefs.CurPower <5)
        {
            countBuffTime = null;          
            countText.gameObject.SetActive(true);
            countBuffTime = new CountDownManager(timeCount, countText, TimeFormat.None_M_S, CountTimeCall);
            countBuffTime.RegisterTriggerTime(1);
        }
        else
        {
            countBuffTime = null;
            countText.gameObject.SetActive(false);
        }
        ShowPower();
    }

    void ShowPower()
    {
        // Lights the first CurPower slots under power/number. With CurPower 3, slots 0 to 2 are
        // lit and the rest are dark.
        Transform numberP = transform.Find("power/number");
        for (int i=0;i< numberP.childCount;i++)
        {
            if(i<Prefs.CurPower)
                numberP.GetChild(i).Find("light").gameObject.SetActive(true);
            else
                numberP.GetChild(i).Find("light").gameObject.SetActive(false);
        }
    }

    public bool SubtractPower(int num, string name)
    {
        if (NotificationManger.instance != null)
            NotificationManger.instance.PowerNotification(0);

        // On shortage, the requested scene name is remembered for FuHuo and false is returned. On
        // success, energy is deducted, the timestamp is reset, and a countdown starts if none is
        // running.
        if (Prefs.CurPower - num < 0)
        {
            
            PowerVideoAddShow(name);
            return false;
        }
        else
        {
            Prefs.CurPower -= num;
            Prefs.CurTimeCount = System.DateTime.Now.Ticks;
            ShowPower();
            if (countBuffTime == null)
            {
                countText.gameObject.SetActive(true);
                countBuffTime = new CountDownManager(timeCount, countText, TimeFormat.None_M_S, CountTimeCall);
                countBuffTime.RegisterTriggerTime(1);
            }
        }

        return true;
    }
    public void PowerAddShow()
    {
        // The reward panel appears only when the stored "last" level number is at most 10 and
        // energy is at most 0. For example, "lv7" gives 7. int.Parse throws if what remains after
        // removing "lv" isn't an integer.
        if(int.Parse(Regex.Replace(PlayerPrefs.GetString("last", "lv1"), @"lv", ""))<=10)
        if(Prefs.CurPower<=0)
        {
            reward.SetActive(true);
        }
    }
    public void PowerVideoAddShow(string name)
    {
        loadSceneName = name;
        free.SetActive(true);
    }
    public void RewardPower()
    {
        Prefs.CurTimeCount = System.DateTime.Now.Ticks;
        if (countBuffTime != null)
        {
            countBuffTime.UnRegisterTriggerTime();
            countBuffTime = null;
        }
        // With energy full, the countdown is stopped and the timer is hidden.
        Prefs.CurPower = 5;
        countText.gameObject.SetActive(false);
        ShowPower();
        reward.SetActive(false);
    }
    public void CloseFree()
    {
        free.SetActive(false);
    }
    public void VideoPower()
    {
        if(ServicesManager.instance != null)
        {
            // FuHuo runs as the ad callback. Nothing happens when ServicesManager.instance is
            // null.
            ServicesManager.instance.ShowRewardedVideoAdAdmob(FuHuo);
        }
    }
    /// <summary>
    /// Fills energy, spends one unit for the stored scene, restarts the countdown and loads it.
    /// </summary>
    void FuHuo()
    {
        Prefs.CurTimeCount = System.DateTime.Now.Ticks;
        if (countBuffTime != null)
        {
            countBuffTime.UnRegisterTriggerTime();
            countBuffTime = null;
        }
        // Filling to 5 and then spending one leaves 4, so the countdown is always restarted below.
        Prefs.CurPower = 5;
        Prefs.CurPower--;
        countText.gameObject.SetActive(true);
        countBuffTime = new CountDownManager(timeCount, countText, TimeFormat.None_M_S, CountTimeCall);
        countBuffTime.RegisterTriggerTime(1);

        ShowPower();
        free.SetActive(false);

        SceneManager.LoadScene(loadSceneName);
    }

    bool isPowerShow = true;
    public void SetPowerShow(bool _is)
    {
        // The animator trigger fires only on a change. True fires "powerDown" and false fires
        // "powerUp".
        if(_is!=isPowerShow)
        {
            isPowerShow = _is;
            if(isPowerShow)
            {
                powerAnimator.SetTrigger("powerDown");
            }
            else
            {
                powerAnimator.SetTrigger("powerUp");
            }
        }
    }
    IEnumerator PowerEffect(Vector3 _end)
    {
        powerEffect.SetActive(true);
        Vector3 start = powerAnimator.transform.position;
        Vector3 _end1 = Camera.main.WorldToScreenPoint(_end);
        // The effect moves in 30 equal per-frame steps toward the screen projection of _end. Over
        // the last nine frames (i 21 to 29) it shrinks by 0.09 per frame, so a scale of 1 ends at
        // 0.19 before it is reset.
        Vector3 _cha = (_end1 - start) /30;
        for(int i=0;i< 30;i++)
        {
            start += _cha;
            powerEffect.transform.position = start;
            if(i>20)
            powerEffect.transform.localScale = powerEffect.transform.localScale-Vector3.one*0.09f;
            yield return null;
        }
        powerEffect.SetActive(false);
        powerEffect.transform.localScale = Vector3.one;
        GameObject effect1=Instantiate(endEffect);
        effect1.transform.position = _end;
        Destroy(effect1, 3);
        yield return null;

    }
}
