using UnityEngine;

public class OneEndlessGameManager : MonoBehaviour
{
    /// <summary>
    /// Points at the most recently awakened instance.
    /// </summary>
    public static OneEndlessGameManager Instance;

    public GameObject videoPanel;
    public GaintManGenManager gain;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Revive after a watched video: closes the video panel and spawns a fresh player.
    /// </summary>
    public void resurrection()
    {
        videoPanel.SetActive(false);
        EventService.Instance.GetEvent<MessageImp.GAME_RELIVE>().Publish();
        gain.GenPlayer();
    }
}
