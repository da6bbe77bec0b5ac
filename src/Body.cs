/*
 * Makes this FightCollider's attack list hold only the "head" tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Body : FightCollider
{
    protected override List<string> getAttackList()
    {
        var list = new List<string>();
        list.Add("head");
        return list;
    }
}
