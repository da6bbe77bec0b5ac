/*
 * Shows a timed offer to watch a rewarded video. If the circle countdown runs out or the player
 * dismisses the offer, manderman.watchvideo() runs and the panel hides. Choosing the video stops
 * the countdown and requests a "relive" ad. The reward event then calls manderman.WatchVideo(),
 * and the closed event starts a short fallback that ends like a dismissal.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VideoTimeLevel : MonoBehaviour
{
    public Image circle;
    public float CountDownTime = 6;
    public GameObject btns;

    public GaintManGenManager manager;
    public GaintGameManager manderman;

    void Awake()
    {
        AdsControl.Instance.onRewardComplete += onReliveComplete;
        AdsControl.Instance.onVideoClosed += onVideoClosed;
    }

    void OnDestroy()
    {
        AdsControl.Instance.onRewardComplete -= onReliveComplete;
        AdsControl.Instance.onVideoClosed -= onVideoClosed;
    }

    /// <summary>
    /// The coroutine is started by name so that StopCoroutine("countDown") can find it, and it
    /// restarts each time the panel is enabled.
    /// </summary>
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
            // Fill is the fraction of time left: with CountDownTime 6 and 3 seconds remaining, it
            // is 0.5.
            circle.fillAmount = timeLeft / baseTime;
            yield return 0;
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0)
            {
                circle.fillAmount = 0;
                yield return 0;
                manderman.watchvideo();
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
      manderman.watchvideo();
        StopCoroutine("countDown");
        gameObject.SetActive(false);
    }

    IEnumerator showResult()
    {
        yield return new WaitForSeconds(0.1f);
      manderman.watchvideo();
        gameObject.SetActive(false);
    }

    void onVideoClosed(string from)
    {
        if (from == "relive")
        {
            StartCoroutine("showResult");
        }
    }

    public void onReliveComplete(string from)
    {
        if (from == "relive")
        {
            // Cancels the 0.1-second fallback from onVideoClosed if it is still waiting.
            StopCoroutine("showResult");
            manderman.WatchVideo();
        }
    }
}
