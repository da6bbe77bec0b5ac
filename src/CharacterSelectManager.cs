/*
 * Runs the character select screen, showing one roster entry at a time with its portrait, name and
 * stat bars, plus the unlock, video and select buttons that fit its lock state.
 * currentCharacterIndex, set by updateManInfo, is the position every button handler acts on.
 * Unlocks go through coins or a rewarded ad; they are stored through Data and then reread into
 * unlockCharacters. Selecting saves the id for player 1 and loads the next scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the latest screen instance wins.
    /// </summary>
    public static CharacterSelectManager Instance;

    private const int REWARDED_VIDEO_ID = 0; // rewarded video ad slot id

    public Image man;
    public Text manName;
    public Text coins;
    public GameObject selectBtn;
    public GameObject unlockBtn;
    public GameObject tvBtn;

    public Image attackValue;
    public Image defendValue;
    public Image complexValue;

    private List<Character> characters;
    private int currentCharacterIndex;
    private List<int> unlockCharacters;
    /// <summary>
    /// Counts addCoin calls; it is never reset.
    /// </summary>
    float clickCount;
    public GameObject exitPanel;

    private void Awake()
    {
        Instance = this;
        characters = CharacterManager.getAllCharacter();
        unlockCharacters = Data.getUnlockedCharacters();
        coins.text = Data.getCoins() + string.Empty;
        EventService.Instance.GetEvent<MessageImp.UNLOCK_ALL_CHARACTER>().Subscribe(unlockAllCharacter);
        EventService.Instance.GetEvent<MessageImp.COIN_UPDATED>().Subscribe(updateCoin);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitPanel.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        EventService.Instance.GetEvent<MessageImp.UNLOCK_ALL_CHARACTER>().Unsubscribe(unlockAllCharacter);
        EventService.Instance.GetEvent<MessageImp.COIN_UPDATED>().Unsubscribe(updateCoin);
    }

    // Use this for initialization
    void Start()
    {
        // An unknown saved id falls back to the first roster entry.
        Character character = CharacterManager.findCharacterById(Data.getCharacterPlayer1());
        updateManInfo(character);
    }

    private void updateCoin()
    {
        coins.text = Data.getCoins() + string.Empty;
    }

    public void leftCharacter()
    {
        // Wraps left: from index 0 the index becomes Count, so entry Count - 1 is shown.
        // updateManInfo then sets the index from the shown character's id.
        if (currentCharacterIndex == 0)
        {
            currentCharacterIndex = characters.Count;
        }
        SoundManager.instance.playClick();
        updateManInfo(characters[currentCharacterIndex - 1]);
    }

    public void rightCharacter()
    {

        // Wraps right: from the last index it becomes -1, so index 0 is shown.
        if (currentCharacterIndex == characters.Count - 1)
        {
            currentCharacterIndex = -1;
        }
        SoundManager.instance.playClick();
        updateManInfo(characters[currentCharacterIndex + 1]);
    }

    public void unlockCharacter()
    {
        SoundManager.instance.playClick();
        int cost = characters[currentCharacterIndex].cost;
        // Cost 1 starts a rewarded ad and charges nothing here.
        switch (cost)
        {
            case 1:
                SDKManager.Instance.index = 2;
                SDKManager.Instance.SDKAD(REWARDED_VIDEO_ID);
                break;
            default:
                // Without enough coins nothing happens; a cost of 0 always passes and charges
                // nothing.
                if (Data.getCoins() >= cost)
                {
                    Data.updateCoins(-cost);
                    unlockBtn.SetActive(false);
                    selectBtn.SetActive(true);
                    Data.unlockCharacter(characters[currentCharacterIndex].id);
                    unlockCharacters = Data.getUnlockedCharacters();
                } break;
        }
    }

    public void watchVideo()
    {
        // Unlocks whichever character currentCharacterIndex points to when this runs, at no coin
        // cost.
        tvBtn.SetActive(false);
        unlockBtn.SetActive(false);
        selectBtn.SetActive(true);
        Data.unlockCharacter(characters[currentCharacterIndex].id);
        unlockCharacters = Data.getUnlockedCharacters();
    }

    public void select()
    {
        SoundManager.instance.playClick();
        Data.saveCharacterPlayer1(characters[currentCharacterIndex].id);
        continueGame();
    }

    public void back()
    {
        SoundManager.instance.playClick();
        SceneManager.LoadScene("Start");
    }

    private void updateManInfo(Character character)
    {
        man.overrideSprite = Resources.Load<Sprite>(character.image);
        manName.text = character.name;

        // Fill is stat / 9, so an attack of 8.5 gives about 0.94.
        attackValue.fillAmount = character.attackValue / 9.0f;
        defendValue.fillAmount = character.defendValue / 9.0f;
        complexValue.fillAmount = character.complexValue / 9.0f;
        // Finds the roster position of the shown character; if its id is missing, the previous
        // index stays.
        for (int i = 0; i < characters.Count; i++)
        {
            if (character.id == characters[i].id)
            {
                currentCharacterIndex = i;
                break;
            }
        }
        bool unlock = false;
        foreach (int id in unlockCharacters)
        {
            if (id == character.id)
            {
                unlock = true;
                break;
            }
        }
        unlockBtn.SetActive(!unlock);
        // Cost 1 shows the video button while the character is locked. Cost 0 hides it and leaves
        // the unlock label as it is. Any other cost puts the coin price on the label.
        if (character.cost.Equals(1))
        {
            tvBtn.SetActive(!unlock);
            unlockBtn.transform.Find("Text").GetComponent<Text>().text = "未解锁";
        }
        else if (character.cost.Equals(0))
        {
            tvBtn.SetActive(false);
        }
        else
        {
            tvBtn.SetActive(false);
            unlockBtn.transform.Find("Text").GetComponent<Text>().text = "未解锁\n" + character.cost + " 金币";
        }

        // Select appears only once the character is unlocked, the inverse of the unlock button.
        selectBtn.SetActive(unlock);
    }

    /// <summary>
    /// Treats the shown character as unlocked without rereading its state, and leaves tvBtn as it
    /// was.
    /// </summary>
    private void unlockAllCharacter()
    {
        unlockBtn.SetActive(false);
        selectBtn.SetActive(true);
        unlockCharacters = Data.getUnlockedCharacters();
    }

    public void addCoin()
    {
        clickCount++;
        // From the tenth call onward every call adds 1000 coins, since clickCount keeps growing.
        if(clickCount >= 10)
        {
            Data.updateCoins(1000);
        }
    }

    private void continueGame()
    {
        if (Data.isLastPlayEndless())
        {
            SceneManager.LoadScene("OneEndless");
        }
        else
        { 
            // The current level is set to OneLevelMode.getUnlockedLevel() before the scene named
            // by getSceneName is loaded.
            OneLevelMode.saveLevelCurrent(OneLevelMode.getUnlockedLevel());
            SceneManager.LoadScene(OneLevelMode.getSceneName());
        }
    }
}
