/*
 * Drives one level button on the selection page. A locked slot shows a lock and no stars; an
 * unlocked one shows its saved stars and loads its level when clicked.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{

    public Image btn;
    public Image lockImg;
    public GameObject starObj;
    public Sprite lockSp;
    public Sprite unlockSp;
    public Text txt;

    public void setValue(int star, bool unlocked, int level)
    {
        if (!unlocked)
        {
            btn.overrideSprite = lockSp;
            lockImg.gameObject.SetActive(true);
            starObj.SetActive(false);
        }
        else
        {
            btn.overrideSprite = unlockSp;
            lockImg.gameObject.SetActive(false);
            starObj.SetActive(true);
            starObj.GetComponent<PropertyValue>().setValue(star);
        }
        // The index is zero-based, so level 0 is labelled 1.
        txt.text = "关卡 " + (level + 1);
        if (unlocked)
        {
            // Only unlocked buttons get a click handler, so clicking a locked one does nothing.
            btn.GetComponent<Button>().onClick.AddListener(
                   () =>
                   {
                       onLevelClick(level);
                   }
               );
        }

    }


    void onLevelClick(int index)
    {
        SoundManager.instance.playClick();
        OneLevelMode.saveLevelCurrent(index);
        SceneManager.LoadScene(OneLevelMode.getSceneName());
    }

    public void setUnvisible()
    {
        btn.gameObject.SetActive(false);
        starObj.gameObject.SetActive(false);
        lockImg.gameObject.SetActive(false);
    }
}
