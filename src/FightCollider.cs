/*
 * Turns 2D physics contacts between fighters' body parts into combat. At Start each collider finds
 * its owning Man. On contact with another owner's collider it limits repeat hits, plays one
 * collision sound, notifies both owners and pushes its own rigidbody, then uses tag lists to
 * decide on damage. getAttackList is the hook that sets which tags count as hits; the base returns
 * an empty list, so only subclasses that name tags can score. A struck collider tints its whole
 * sprite subtree red for two seconds, and a contact that neither side scores spawns a no-blood
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightCollider : MonoBehaviour
{
    /// <summary>
    /// Size of the push applied at the contact point: 150 units along a unit direction.
    /// </summary>
    protected const float COLLISION_BOUNDS_FORCE = 150f;

    public float damageRate = 1.0f;
    /// <summary>
    /// Both colliders of one contact use this flag so that only one of them plays the sound; see
    /// OnCollisionEnter2D.
    /// </summary>
    [HideInInspector]
    public bool canCollisionSound = true;
    /// <summary>
    /// When false, this collider ignores contacts both as the hitter and as the one being hit.
    /// </summary>
    [HideInInspector]
    public bool active = true;
    public GameObject ownerGameObject;
    public float attackDamage;

    /// <summary>
    /// Resolved in Start from ownerGameObject. It stays null before then, or when neither
    /// controller is enabled, and a null owner makes OnCollisionEnter2D ignore every contact.
    /// </summary>
    [HideInInspector]
    public Man owner;
    /// <summary>
    /// Per-opponent throttle state, read and written only by checkCollissionValid.
    /// </summary>
    private float lastCollissionTime;
    private Man lastCollisionMan;
    /// <summary>
    /// Captured from this object's own renderer at Start; resetMaterial later writes it onto the
    /// whole subtree.
    /// </summary>
    private Material materialOrg;
    private Material materialAttack;
    SpriteRenderer spriteRender;

    private GameObject bloodPrefab;
    private GameObject bloodNoPrefab;

    void Awake()
    {
        materialAttack = Resources.Load<Material>("Material/ColorRed");
        bloodPrefab = Resources.Load<GameObject>("Prefabs/blood");
        bloodNoPrefab = Resources.Load<GameObject>("Prefabs/blood_no");
    }

    void Start()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        if (spriteRender != null)
        {
            materialOrg = spriteRender.material;
        }
        // Prefers an enabled ManPlayer, else an enabled ManAI; the spawners disable the unused
        // controller on each fighter.
        if (ownerGameObject.GetComponent<ManPlayer>() && ownerGameObject.GetComponent<ManPlayer>().enabled)
        {
            owner = ownerGameObject.GetComponent<ManPlayer>();
        }
        else if (ownerGameObject.GetComponent<ManAI>() && ownerGameObject.GetComponent<ManAI>().enabled)
        {
            owner = ownerGameObject.GetComponent<ManAI>();
        }
    }

    void onAttacked()
    {
        setMat(gameObject, materialAttack);
        // Restarting the timer keeps the red tint until two seconds after the last hit in a burst.
        CancelInvoke("resetMaterial");
        Invoke("resetMaterial", 2f);
    }

    /// <summary>
    /// Depth-first: sets mat on this object's SpriteRenderer, if it has one, then on every
    /// descendant, so a body made of several sprites changes colour as one.
    /// </summary>
    void setMat(GameObject go, Material mat)
    {
        if (go == null)
        {
            return;
        }
        SpriteRenderer spriteRender = go.GetComponent<SpriteRenderer>();
        if (spriteRender)
        {
            spriteRender.material = mat;
        }
        if (go.transform.childCount == 0)
        {
            return;
        }
        else
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                setMat(go.transform.GetChild(i).gameObject, mat);
            }
        }
    }

    /// <summary>
    /// Tags of other colliders that this one damages on contact. A plain FightCollider therefore
    /// only pushes and never scores; Head returns a list holding "head".
    /// </summary>
    protected virtual List<string> getAttackList()
    {
        return new List<string>();
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!active)
        {
            return;
        }
        if (owner == null)
        {
            return;
        }
        FightCollider otherFc = collision.gameObject.GetComponent<FightCollider>();
        // Both sides need owners, must belong to different fighters and must both be alive, so
        // parts of the same fighter touching each other are ignored.
        if (otherFc != null && otherFc.owner != null && otherFc.owner != owner && otherFc.owner.isAlive() && owner.isAlive())
        {
            // Runs before the active check below, so a contact with an inactive collider still
            // refreshes the throttle.
            if (!checkCollissionValid(otherFc.owner))
            {
                return;
            }
            if (!otherFc.active)
            {
                return;
            }
            // Unity calls this on both colliders of a contact. Whichever runs first plays the
            // sound and clears the other's flag. The second sees its own flag false, skips the
            // sound and re-arms itself for the next contact.
            if (canCollisionSound)
            {
                otherFc.canCollisionSound = false;
                owner.playCollisionSound(this, otherFc);
            }
            else
            {
                canCollisionSound = true;
            }
            owner.onCollission(otherFc.owner);
            otherFc.owner.onCollission(owner);
            Vector2 pos = collision.contacts[0].point;
            Vector2 otherPos = otherFc.gameObject.transform.position;
            // Points from the other collider's centre to the contact point, so this body is pushed
            // away from the other; for example, other at (0,0) and contact at (1,0) give (150,0).
            Vector2 newForce = (collision.contacts[0].point - otherPos).normalized * COLLISION_BOUNDS_FORCE;
            try
            {
                // Falls back to the parent's rigidbody. If there is no parent, the null access
                // throws and the empty catch skips the push without stopping the hit logic below.
                Rigidbody2D rigid = GetComponent<Rigidbody2D>();
                if (rigid == null)
                {
                    rigid = transform.parent.GetComponent<Rigidbody2D>();
                }
                if (rigid != null)
                {
                    rigid.AddForceAtPosition(newForce, collision.contacts[0].point);
                }
            }
            catch (System.Exception)
            {
            }
            // When the owner lists the other fighter's tag in attackAvoid, the push still happens
            // but no damage or effect follows; multi-AI levels use this so AIs don't hurt each
            // other.
            if (owner.attackAvoid.Contains(otherFc.owner.gameObject.tag))
            {
                return;
            }
            Vector3 hitPos = new Vector3(pos.x, pos.y, 0f);
            List<string> attackTags = getAttackList();
            bool attackValid = false;
            if (attackTags !=null && attackTags.Count > 0)
            {
                // The first matching tag scores the hit and ends the loop, so one contact gives at
                // most one attack from this side.
                foreach(string tag in attackTags)
                {
                    if (collision.gameObject.CompareTag(tag))
                    {
                        attackValid = true;
                        otherFc.onAttacked();
                        owner.onAttack(otherFc.owner, otherFc, this, hitPos);
                        // Blood appears only when the hitting part is tagged weaponAttack or
                        // bodyWeaponAttack; other parts still deliver the attack, without blood.
                        if (gameObject.tag == "weaponAttack" || gameObject.tag == "bodyWeaponAttack")
                        {
                            GameObject blood = Instantiate(bloodPrefab, hitPos, Quaternion.identity);
                            Destroy(blood, 1.5f);
                        }
                        break;
                    }
                }
            }
            if (!attackValid)//是否和别人的attackList重复
            {
                List<string> otherAttackTags = otherFc.getAttackList();
                // The no-blood effect spawns only when the other side's list doesn't name this
                // collider's tag either, so a hit the other collider scores in its own callback
                // gets no extra effect.
                if (attackTags == null || attackTags.Count == 0 || !attackTags.Contains(collision.gameObject.tag))
                {
                    if (otherAttackTags == null || otherAttackTags.Count == 0  || !otherAttackTags.Contains(gameObject.tag))
                    {
                        GameObject blood = Instantiate(bloodNoPrefab, hitPos, Quaternion.identity);
                        Destroy(blood, 1.5f);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Uses real time, so pause and timeScale don't affect it. A different opponent is always
    /// accepted and becomes the one throttled.
    /// </summary>
    bool checkCollissionValid(Man man)
    {
        if (lastCollisionMan == null)
        {
            lastCollisionMan = man;
            lastCollissionTime = Time.realtimeSinceStartup;
            return true;
        }
        // Example: the first hit on a man at t=10.0 passes. The same man at 10.3 is refused (0.3 <
        // 0.5) and the stamp stays at 10.0, so a hit at 10.6 passes and resets it.
        if (lastCollisionMan == man)
        {
            if (Time.realtimeSinceStartup - lastCollissionTime < 0.5f)
            {
                return false;
            }
            else
            {
                lastCollissionTime = Time.realtimeSinceStartup;
                return true;
            }
        }
        else
        {
            lastCollisionMan = man;
            lastCollissionTime = Time.realtimeSinceStartup;
            return true;
        }
    }

    /// <summary>
    /// Invoked by onAttacked after two seconds; puts the material captured from this object's own
    /// renderer onto every sprite in the subtree.
    /// </summary>
    void resetMaterial()
    {
        setMat(gameObject, materialOrg);
    }
}
