/*
 * A body-part collider that scores hits only on colliders tagged "head".
 */
using UnityEngine;
using System.Collections.Generic;

public class Head : FightCollider
{
    protected override List<string> getAttackList()
    {
        List<string> list = new List<string>();
        list.Add("head");
        return list;
    }
}
