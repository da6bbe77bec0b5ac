/*
 * A fight collider that targets only "head", building a new list on every call.
 */
using UnityEngine;
using System.Collections.Generic;
public class WeaponBody : FightCollider
{
    protected override List<string> getAttackList()
    {
        List<string> target = new List<string>();
        target.Add("head");
        return target;
    }
}
