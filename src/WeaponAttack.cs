/*
 * A fight collider whose target list holds "body", "head" and "bodyAttack", with a fresh list
 * built on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponAttack : FightCollider
{

    protected override List<string> getAttackList()
    {
        List<string> target = new List<string>();
        target.Add("body");
        target.Add("head");
        target.Add("bodyAttack");
        return target;
    }
}
