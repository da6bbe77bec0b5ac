using UnityEngine;

public class StartController : MonoBehaviour
{
    /// <summary>
    /// Points at the most recently awakened instance.
    /// </summary>
    public static StartController Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The start screen's video reward: 100 free coins.
    /// </summary>
    public void watchVideo()
    {
        Data.updateCoins(100);
    }
}
