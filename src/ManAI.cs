using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A computer fighter. It faces its target and closes in on it, and every THINK_TIME seconds
/// (scaled) it may guard, strike with its weapon or lunge, each by its chance (0..1).
/// </summary>
public class ManAI : Man
{
    const float THINK_TIME = 0.5f;

    public List<GameObject> players;
    public float attackChance;
    public float weaponAttackChance;
    public float weaponDefendChance;

    /// <summary>
    /// Half the player's force: with drag 2 the AI walks at about 7.5 units/s.
    /// </summary>
    public float moveForce = 15f;
    public float lungeImpulse = 8f;
    public float strikeImpulse = 10f;
    public float guardImpulse = 6f;

    private Transform weapon;
    private float nextThinkTime;

    protected override void Start()
    {
        base.Start();
        weapon = findPart(gameObject, "weaponAttack");
        nextThinkTime = Time.time + THINK_TIME;
    }

    void FixedUpdate()
    {
        Man target = findTarget();
        if (!isAlive() || target == null)
        {
            return;
        }
        Vector2 toTarget = target.transform.position - transform.position;
        face(toTarget.x);
        rigid.AddForce(toTarget.normalized * moveForce);
        if (Time.time < nextThinkTime)
        {
            return;
        }
        nextThinkTime = Time.time + THINK_TIME;
        // Three rolls every time, so the sequence only depends on Random's seed.
        float guardRoll = Random.value;
        float strikeRoll = Random.value;
        float lungeRoll = Random.value;
        Transform targetWeapon = findPart(target.gameObject, "weaponAttack");
        Transform targetHead = findPart(target.gameObject, "head");
        if (guardRoll < weaponDefendChance && targetWeapon != null && weapon != null)
        {
            // Backs off and lines its weapon up with the target's weapon.
            Vector2 guard = new Vector2(-Mathf.Sign(toTarget.x), targetWeapon.position.y - weapon.position.y);
            rigid.AddForce(guard.normalized * guardImpulse, ForceMode2D.Impulse);
        }
        else if (strikeRoll < weaponAttackChance && targetHead != null && weapon != null)
        {
            Vector2 strike = targetHead.position - weapon.position;
            rigid.AddForce(strike.normalized * strikeImpulse, ForceMode2D.Impulse);
        }
        else if (lungeRoll < attackChance)
        {
            rigid.AddForce(toTarget.normalized * lungeImpulse, ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// The first alive fighter in players; after a revive, the new fighter tagged "Player1",
    /// which is added to players.
    /// </summary>
    Man findTarget()
    {
        foreach (GameObject player in players)
        {
            Man man = player.GetComponent<ManPlayer>();
            if (man != null && man.isAlive())
            {
                return man;
            }
        }
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player1"))
        {
            Man man = player.GetComponent<ManPlayer>();
            if (man != null && man.isAlive())
            {
                players.Add(player);
                return man;
            }
        }
        return null;
    }

    static Transform findPart(GameObject go, string tag)
    {
        foreach (FightCollider part in go.GetComponentsInChildren<FightCollider>(true))
        {
            if (part.CompareTag(tag))
            {
                return part.transform;
            }
        }
        return null;
    }
}
