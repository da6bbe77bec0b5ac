using UnityEngine;

/// <summary>
/// Lives in the boot scene and survives scene loads. One AudioSource for music, one for effects.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    AudioSource music;
    AudioSource effect;
    string musicPath;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        music = gameObject.AddComponent<AudioSource>();
        effect = gameObject.AddComponent<AudioSource>();
        music.loop = true;
    }

    public void playClick()
    {
        effect.PlayOneShot(Resources.Load<AudioClip>("Sound/click"));
    }

    /// <summary>
    /// Switches the looping music to the fight or menu clip; the same clip keeps playing.
    /// </summary>
    public void playBgMusic(bool fight)
    {
        string path = fight ? "Sound/bg_fight" : "Sound/bg_menu";
        if (music.isPlaying && musicPath == path)
        {
            return;
        }
        musicPath = path;
        music.clip = Resources.Load<AudioClip>(path);
        music.Play();
    }

    public void playEffect(AudioClip clip)
    {
        effect.PlayOneShot(clip);
    }
}
