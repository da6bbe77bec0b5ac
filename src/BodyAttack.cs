/*
 * Makes this FightCollider's attack list hold the "body" and "head" tags.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyAttack : FightCollider
{
    protected override List<string> getAttackList()
    {
        var list = new List<string>();
        list.Add("body");
        list.Add("head");
        return list;
    }
}
