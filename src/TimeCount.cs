using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fight's clock: counts scaled seconds from the countdown's end until the game finishes and
/// shows them as mm:ss.
/// </summary>
public class TimeCount : MonoBehaviour
{
    public float value;
    private bool counting;
    private Text text;

    void Awake()
    {
        text = GetComponentInChildren<Text>();
        show();
        EventService.Instance.GetEvent<MessageImp.COUNT_DOWN_FINISH>().Subscribe(onCountDownFinish);
        EventService.Instance.GetEvent<MessageImp.GAME_FINISH>().Subscribe(onGameFinish);
    }

    void OnDestroy()
    {
        EventService.Instance.GetEvent<MessageImp.COUNT_DOWN_FINISH>().Unsubscribe(onCountDownFinish);
        EventService.Instance.GetEvent<MessageImp.GAME_FINISH>().Unsubscribe(onGameFinish);
    }

    void Update()
    {
        if (counting)
        {
            value += Time.deltaTime;
            show();
        }
    }

    public int getTimeCount()
    {
        return (int)value;
    }

    // After a revive: counts on from value.
    public void revive(float value)
    {
        this.value = value;
        counting = true;
        show();
    }

    void onCountDownFinish()
    {
        counting = true;
    }

    void onGameFinish()
    {
        counting = false;
    }

    void show()
    {
        int seconds = (int)value;
        text.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
