/*
 * Builds the fighters for the current level in Awake: the player first, then one or more AIs. Each
 * comes from its character prefab with the config's position, scale, HP and chances. Every fighter
 * is tagged, has its unused controller disabled and is added to the camera's
 * CameraResize.manEntity list, which GaintGameManager searches later. The player must exist before
 * any AI, because each AI targets it and is recoloured when it uses the player's character. The
 * drag methods pass an on-screen joystick to ManPlayer and show or hide its images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GaintManGenManager : MonoBehaviour
{
    public Image HPSliderPlayer;
    public Image HPSliderAI;

    /// <summary>
    /// Temporary HP bar, used only in multi-AI levels, that shows the last AI the player hit.
    /// </summary>
    public Image HPSliderAIHide;
    public GameObject HPSliderAIObj;

    public Image headPlayer;
    public Image headAI;

    public Text comboTip;
    public Text namePlayer;
    public Text nameAI;

    public GameObject rightManInfo;

    public Image contoller;
    public Image contollerDot;

    ManPlayer manPlayer;

    Material material1;

    Vector3 dragDownPos;
    void Awake()
    {
        material1 = Resources.Load<Material>("Material/ColorChange1");


        int current = OneLevelMode.getLevelCurrent();
        config = OneLevelMode.getConfig(current);
        GenPlayer();
        // A single AI gets the permanent right-hand info panel; with several AIs the panel is
        // hidden and the temporary bar is used instead.
        if (config.aiConfig.Count == 1)
        {
            genSingleAi();
        }

        else
        {
            genMultAi();
            rightManInfo.SetActive(false);
        }
        // When idle the joystick is fully transparent and blown up 100 times; dragBegin shrinks it
        // to 0.85 and makes it visible.
        contoller.transform.localScale = Vector3.one * 100f;
        setImageAlpha(contoller, 0f);
        setImageAlpha(contollerDot, 0f);
    }

    /// <summary>
    /// Set in Awake before GenPlayer, which reads playerConfig from it, and kept for later revives.
    /// </summary>
    private LevelConfig config;

    /// <summary>
    /// GaintGameManager.WatchVideo also calls this on revive; each call spawns a new instance and
    /// adds it to manEntity.
    /// </summary>
    public void GenPlayer()
    {
        Character character = CharacterManager.findCharacterById(Data.getCharacterPlayer1());
        GameObject prefab = Resources.Load<GameObject>(character.prefab);
        ManConfig manConfig = config.playerConfig;
        GameObject instance = Instantiate(prefab, manConfig.pos, Quaternion.identity);
        Vector3 scale = instance.transform.localScale;
        // Scales relative to the prefab's own scale, e.g. bs 1.5 on a scale of 2 gives 3.
        instance.transform.localScale = scale * manConfig.bs;
        instance.tag = "Player1";
        // With ManAI disabled, FightCollider picks ManPlayer as the owner of this fighter's
        // colliders.
        instance.GetComponent<ManAI>().enabled = false;
        manPlayer = instance.GetComponent<ManPlayer>();
        manPlayer.character = character;
        manPlayer.HPSlider = HPSliderPlayer;
        manPlayer.comboTip = comboTip;

        // HP_BASE is set together with HP, so HP / HP_BASE starts at full for the sliders and the
        // HP star.
        manPlayer.HP_BASE = manConfig.hp;
        manPlayer.HP = manConfig.hp;
        manPlayer.damageRate = manConfig.dr;
        namePlayer.text = character.name;
        headPlayer.overrideSprite = Resources.Load<Sprite>(character.head);
        manPlayer.setAttackListener((attackAI, targetCollider, ownerCollider, hitPos) =>
        {
            // With several AIs, each reported hit shows that AI's HP fraction and restarts a
            // three-second timer, so the bar stays up while hits keep coming.
            if (config.aiConfig.Count != 1)
            {
                CancelInvoke("hideAttackHP");
                HPSliderAIObj.SetActive(true);

                HPSliderAIHide.fillAmount = attackAI.HP / attackAI.HP_BASE;
                Invoke("hideAttackHP", 3f);
            }


        });
        Camera.main.GetComponent<CameraResize>().manEntity.Add(instance);
    }

    public void dragBegin()
    {
        manPlayer.dragBegin();
        contoller.transform.localScale = Vector3.one * 0.85f;
        setImageAlpha(contoller, 0.5f);
        setImageAlpha(contollerDot, 0.5f);
        // Centres the joystick on the touch point, then zeroes its local z so it stays in the
        // canvas plane.
        contoller.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 localPos = contoller.transform.localPosition;
        localPos.z = 0f;
        contoller.transform.localPosition = localPos;
    }

    public void dragEnd()
    {
        manPlayer.dragEnd();
        contoller.transform.localScale = Vector3.one * 100f;
        setImageAlpha(contoller, 0f);
        setImageAlpha(contollerDot, 0f);
    }

    public void drag(Transform dot)
    {
        // Passes the dot's offset within its parent, not a screen position.
        manPlayer.drag(dot.localPosition);
    }

    private void setImageAlpha(Image img, float alpha)
    {
        Color color = img.color;
        color.a = alpha;
        img.color = color;
    }

    private void genSingleAi()
    {
        Character character = CharacterManager.findCharacterById(config.aiConfig[0].mi);
        GameObject prefab = Resources.Load<GameObject>(character.prefab);
        GameObject instance = Instantiate(prefab, config.aiConfig[0].pos, Quaternion.identity);
        Vector3 scale = instance.transform.localScale;
        instance.transform.localScale = scale * config.aiConfig[0].bs;
        instance.tag = "AI";
        // Mirrors the player setup: with ManPlayer disabled, the AI controller owns this fighter.
        instance.GetComponent<ManPlayer>().enabled = false;
        var manAi = instance.GetComponent<ManAI>();
        manAi.character = character;
        manAi.HPSlider = HPSliderAI;
        manAi.players = new List<GameObject>();
        manAi.players.Add(manPlayer.gameObject);
        float hpAI = config.aiConfig[0].hp;
        manAi.HP = hpAI;
        manAi.HP_BASE = hpAI;
        manAi.attackChance = config.aiConfig[0].ac;
        manAi.weaponAttackChance = config.aiConfig[0].wa;
        manAi.weaponDefendChance = config.aiConfig[0].adc;
        nameAI.text = character.name;
        headAI.overrideSprite = Resources.Load<Sprite>(character.head);

        // An AI that uses the same character as the player gets material1, so the two look
        // different.
        if (character.id == manPlayer.character.id)
        {
            Man.changeMaterial(instance, material1);
        }

        Camera.main.GetComponent<CameraResize>().manEntity.Add(instance);
    }

    private void genMultAi()
    {
        foreach (var conf in config.aiConfig)
        {
            genAI(conf);
        }
    }

    /// <summary>
    /// The parameter hides the config field, so every value here comes from this AI's own entry.
    /// </summary>
    private GameObject genAI(ManConfig config)
    {
        Character character = CharacterManager.findCharacterById(config.mi);
        GameObject prefab = Resources.Load<GameObject>(character.prefab);
        GameObject instance = Instantiate(prefab, config.pos, Quaternion.identity);
        Vector3 scale = instance.transform.localScale;
        instance.transform.localScale = scale * config.bs;
        instance.tag = "AI";
        instance.GetComponent<ManPlayer>().enabled = false;
        var manAi = instance.GetComponent<ManAI>();
        manAi.character = character;
        manAi.HP = config.hp;
        manAi.HP_BASE = config.hp;
        manAi.attackChance = config.ac;
        manAi.weaponAttackChance = config.wa;
        manAi.weaponDefendChance = config.adc;
        manAi.players = new List<GameObject>();
        manAi.players.Add(manPlayer.gameObject);
        // With several AIs on the field, this entry makes FightCollider skip damage between AIs
        // while still pushing them apart.
        manAi.attackAvoid.Add("AI");

        if (character.id == manPlayer.character.id)
        {
            Man.changeMaterial(instance, material1);
        }

        Camera.main.GetComponent<CameraResize>().manEntity.Add(instance);
        return instance;
    }
    /// <summary>
    /// Invoked three seconds after the last reported hit in a multi-AI level.
    /// </summary>
    void hideAttackHP()
    {
        HPSliderAIObj.SetActive(false);
    }
}
