/*
 * Looks up how many coins a hit on a tagged part is worth, from a fixed table filled once in the
 * static constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackCoin
{
    public static int combo_coin_init = 2;
    public static int combo_coin_increase = 1;

    private static Dictionary<string, int> coins = new Dictionary<string, int>();

    static AttackCoin()
    {
        coins.Add("head", 2);
        coins.Add("body", 1);
        coins.Add("bodyAttack", 1);
    }

    public static int getCoinsByTag(string tag)
    {
        // Any tag not in the table earns 0.
        if (coins.ContainsKey(tag))
        {
            return coins[tag];
        }
        else
        {
            return 0;
        }
    }
}
