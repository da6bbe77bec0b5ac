/*
 * A button that opens this app's store listing. On Android the link is built from
 * Application.identifier, on iPhone a generic app link is opened, and on other platforms only the
 * click sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class gp : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(goGP);
    }

    public void goGP()
    {
         SoundManager.instance.playClick();
        
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://itunes.apple.com/app/");
        }
    }
}
