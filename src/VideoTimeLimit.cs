/*
 * Runs the same countdown offer for a revive, but timeout, dismissal and the closed-ad fallback
 * all show btns instead of calling a manager. A completed relive reported through
 * AdsControl.onReliveComplete calls manager.resurrection(). Instance points to the most recently
 * awakened copy.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VideoTimeLimit : MonoBehaviour
{
    public Image circle;
    public float CountDownTime = 6;
    public GameObject btns;
    public static VideoTimeLimit Instance;

    public OneEndlessGameManager manager;

    void Awake()
    {
        Instance = this;
        // Handlers are added once in Awake and removed in OnDestroy, so a destroyed panel's
        // methods are taken off AdsControl's events.
        AdsControl.Instance.onReliveComplete += onReliveComplete;
        AdsControl.Instance.onVideoClosed += onVideoClosed;
    }

    void OnDestroy()
    {
        AdsControl.Instance.onReliveComplete -= onReliveComplete;
        AdsControl.Instance.onVideoClosed -= onVideoClosed;
    }

    void OnEnable()
    {
        StartCoroutine("countDown");
    }

    IEnumerator countDown()
    {
        float baseTime = CountDownTime;
        float timeLeft = baseTime;
        while (true)
        {
            circle.fillAmount = timeLeft / baseTime;
            yield return 0;
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0)
            {
                circle.fillAmount = 0;
                yield return 0;
                btns.SetActive(true);
                gameObject.SetActive(false);
                yield break;
            }
        }
    }

    public void onVideo()
    {
        StopCoroutine("countDown");
        AdsControl.Instance.showRewardVideo("relive");
    }

    public void onDismiss()
    {
        StopCoroutine("countDown");
        btns.SetActive(true);
        gameObject.SetActive(false);
    }

    IEnumerator showResult()
    {
        yield return new WaitForSeconds(0.1f);
        btns.SetActive(true);
        gameObject.SetActive(false);
    }

    void onVideoClosed(string from)
    {
        if (from == "relive")
        {
            StartCoroutine("showResult");
        }
    }

    /// <summary>
    /// This handler takes no source argument, so unlike onVideoClosed it does not filter on
    /// "relive"; it cancels the pending showResult fallback.
    /// </summary>
    public void onReliveComplete()
    {
        StopCoroutine("showResult");
        manager.resurrection();
    }

    /// <summary>
    /// Resets SDKManager's index to 0 before requesting the ad, and does not touch the countdown.
    /// </summary>
    public void video()
    {
        SDKManager.Instance.index = 0;
        SDKManager.Instance.SDKAD(939962228);
    }

}
