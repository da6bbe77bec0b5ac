using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fighter: its HP and HP bar, the damage it deals on a hit, and the player's hit coins and
/// combos. ManPlayer and ManAI both sit on the root; the disabled one is ignored.
/// </summary>
public class Man : MonoBehaviour
{
    /// <summary>
    /// A hit within this many seconds (scaled) of the previous one continues the combo.
    /// </summary>
    protected const float COMBO_TIME = 1.5f;

    public float HP;
    public float HP_BASE;
    public float damageRate = 1.0f;
    [HideInInspector]
    public Character character;
    public Image HPSlider;
    public Text comboTip;
    /// <summary>
    /// Tags of fighters this one pushes but never damages.
    /// </summary>
    public List<string> attackAvoid = new List<string>();

    protected Rigidbody2D rigid;
    private System.Action<Man, FightCollider, FightCollider, Vector3> attackListener;
    private int combo;
    private float lastHitTime;

    protected virtual void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        if (HPSlider)
        {
            HPSlider.fillAmount = HP / HP_BASE;
        }
    }

    public bool isAlive()
    {
        return HP > 0f;
    }

    /// <summary>
    /// Called on both fighters for every accepted contact.
    /// </summary>
    public virtual void onCollission(Man other)
    {
    }

    /// <summary>
    /// The listener gets the struck fighter, its struck part, the striking part and the hit point.
    /// </summary>
    public void setAttackListener(System.Action<Man, FightCollider, FightCollider, Vector3> listener)
    {
        attackListener = listener;
    }

    /// <summary>
    /// Deals ownerCollider's damage to target. HP stops at 0; the target dies, and DIE_MAN is
    /// published, only on the hit that takes it from alive to 0.
    /// </summary>
    public void onAttack(Man target, FightCollider targetCollider, FightCollider ownerCollider, Vector3 hitPos)
    {
        bool wasAlive = target.isAlive();
        float damage = ownerCollider.attackDamage * damageRate * targetCollider.damageRate;
        target.HP = Mathf.Max(0f, target.HP - damage);
        if (target.HPSlider)
        {
            target.HPSlider.fillAmount = target.HP / target.HP_BASE;
        }
        if (this is ManPlayer && enabled)
        {
            earnCoins(targetCollider.tag);
        }
        if (wasAlive && !target.isAlive())
        {
            EventService.Instance.GetEvent<MessageImp.DIE_MAN>().Publish(target);
        }
        if (attackListener != null)
        {
            attackListener(target, targetCollider, ownerCollider, hitPos);
        }
    }

    /// <summary>
    /// Pays the struck part's coins. From the second hit in a row a combo bonus is added:
    /// combo_coin_init, then combo_coin_increase more per further hit (x2 +2, x3 +3, ...).
    /// </summary>
    void earnCoins(string tag)
    {
        int coins = AttackCoin.getCoinsByTag(tag);
        if (combo > 0 && Time.time - lastHitTime <= COMBO_TIME)
        {
            combo++;
        }
        else
        {
            combo = 1;
        }
        lastHitTime = Time.time;
        if (combo > 1)
        {
            int bonus = AttackCoin.combo_coin_init + (combo - 2) * AttackCoin.combo_coin_increase;
            coins += bonus;
            comboTip.text = "连击 x" + combo + " +" + bonus;
            comboTip.gameObject.SetActive(true);
            CancelInvoke("hideComboTip");
            Invoke("hideComboTip", COMBO_TIME);
        }
        Data.updateCoins(coins);
    }

    protected void hideComboTip()
    {
        comboTip.gameObject.SetActive(false);
    }

    public void playCollisionSound(FightCollider own, FightCollider other)
    {
        SoundManager.instance.playEffect(Resources.Load<AudioClip>("Sound/hit"));
    }

    /// <summary>
    /// Mirrors the fighter to face dirX's side. Near-vertical directions keep the current facing.
    /// </summary>
    protected void face(float dirX)
    {
        Vector3 scale = transform.localScale;
        if (Mathf.Abs(dirX) > 0.1f && dirX * scale.x < 0f)
        {
            scale.x = -scale.x;
            transform.localScale = scale;
        }
    }

    /// <summary>
    /// Sets the material of every SpriteRenderer in the hierarchy, inactive ones included.
    /// </summary>
    public static void changeMaterial(GameObject go, Material m)
    {
        foreach (SpriteRenderer spriteRender in go.GetComponentsInChildren<SpriteRenderer>(true))
        {
            spriteRender.material = m;
        }
    }
}
