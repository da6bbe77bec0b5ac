using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fight's start: freezes time, shows 3, 2, 1 and 开始! one real second each, then lets time
/// run, publishes COUNT_DOWN_FINISH and hides itself.
/// </summary>
public class CountDown : MonoBehaviour
{
    void OnEnable()
    {
        Time.timeScale = 0f;
        StartCoroutine(count());
    }

    IEnumerator count()
    {
        Text text = GetComponentInChildren<Text>();
        for (int i = 3; i > 0; i--)
        {
            text.text = i + string.Empty;
            yield return new WaitForSecondsRealtime(1f);
        }
        text.text = "开始!";
        yield return new WaitForSecondsRealtime(1f);
        Time.timeScale = 1f;
        EventService.Instance.GetEvent<MessageImp.COUNT_DOWN_FINISH>().Publish();
        gameObject.SetActive(false);
    }
}
