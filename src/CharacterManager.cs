/*
 * Holds the fixed roster of playable characters, built once in a static constructor with ids 0 to
 * 7 that match their list positions. Callers look a character up by id, pick one at random, or
 * take a copy of the whole list. Character is the plain serializable record each entry uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Character
{
    public int id;
    public string name;
    /// <summary>
    /// Resources path that the select screen loads as a Sprite for the portrait.
    /// </summary>
    public string image;
    public string head;
    public string prefab;
    /// <summary>
    /// Unlock price as the character select screen reads it: 0 is free, 1 means unlock by rewarded
    /// video, and any other value is a coin price.
    /// </summary>
    public int cost;
    /// <summary>
    /// Stat scores shown as bars filled to value / 9, so 8.1 fills 0.9 of a bar.
    /// </summary>
    public float attackValue;
    public float defendValue;
    public float complexValue;
}

public class CharacterManager
{
    /// <summary>
    /// Id 0 is also the entry findCharacterById falls back to.
    /// </summary>
    public static int DEFAULT_CHARACTER_ID = 0;
    private static List<Character> characters;

    static CharacterManager()
    {
        characters = new List<Character>();
        Character c0 = new Character();
        c0.id = 0;
        c0.name = "深海潜航员";
        c0.image = "Image/Mans/Robot/image";
        c0.head = "Image/Mans/Robot/head";
        c0.prefab = "Prefabs/Man/robot";
        c0.cost = 0;
        c0.attackValue = 4.73f;
        c0.defendValue = 8.48f;
        c0.complexValue = 6.45f;
        characters.Add(c0);
        Character c1 = new Character();
        c1.id = 1;
        c1.name = "月亮少女";
        c1.image = "Image/Mans/Ninja/image";
        c1.head = "Image/Mans/Ninja/head";
        c1.prefab = "Prefabs/Man/ninja";
        // Cost 1 here marks a video unlock rather than a one-coin price.
        c1.cost = 1;
        c1.attackValue = 5.73f;
        c1.defendValue = 5.18f;
        c1.complexValue = 5.45f;
        characters.Add(c1);
        Character c2 = new Character();
        c2.id = 2;
        c2.name = "潮流达人";
        c2.image = "Image/Mans/Boxer/image";
        c2.head = "Image/Mans/Boxer/head";
        c2.prefab = "Prefabs/Man/boxer";
        c2.cost = 1200;
        c2.attackValue = 6.13f;
        c2.defendValue = 6.18f;
        c2.complexValue = 6.05f;
        characters.Add(c2);
        Character c3 = new Character();
        c3.id = 3;
        c3.name = "土著勇者";
        c3.image = "Image/Mans/Sparta/image";
        c3.head = "Image/Mans/Sparta/head";
        c3.prefab = "Prefabs/Man/sparta";
        c3.cost = 1;
        c3.attackValue = 7f;
        c3.defendValue = 5.18f;
        c3.complexValue = 7.15f;
        characters.Add(c3);
        Character c4 = new Character();
        c4.id = 4;
        c4.name = "神奇花旦";
        c4.image = "Image/Mans/Doctor/image";
        c4.head = "Image/Mans/Doctor/head";
        c4.prefab = "Prefabs/Man/doctor";
        c4.cost = 1800;
        c4.attackValue = 7.9f;
        c4.defendValue = 4.18f;
        c4.complexValue = 6.9f;
        characters.Add(c4);
        Character c5 = new Character();
        c5.id = 5;
        c5.name = "西部牛仔";
        c5.image = "Image/Mans/Pirate/image";
        c5.head = "Image/Mans/Pirate/head";
        c5.prefab = "Prefabs/Man/pirate";
        c5.cost = 1;
        c5.attackValue = 8.1f;
        c5.defendValue = 4.8f;
        c5.complexValue = 7.1f;
        characters.Add(c5);
        Character c6 = new Character();
        c6.id = 6;
        c6.name = "百变小丑";
        c6.image = "Image/Mans/Programmer/image";
        c6.head = "Image/Mans/Programmer/head";
        c6.prefab = "Prefabs/Man/programmer";
        c6.cost = 2500;
        c6.attackValue = 8f;
        c6.defendValue = 7f;
        c6.complexValue = 7f;
        characters.Add(c6);
        Character c7 = new Character();
        c7.id = 7;
        c7.name = "太空宇航员";
        c7.image = "Image/Mans/Alien/image";
        c7.head = "Image/Mans/Alien/head";
        c7.prefab = "Prefabs/Man/alien";
        c7.cost = 1;
        c7.attackValue = 8.5f;
        c7.defendValue = 5.18f;
        c7.complexValue = 7.8f;
        characters.Add(c7);
    }

    /// <summary>
    /// Linear scan by id; an unknown id returns the first entry (id 0) instead of null.
    /// </summary>
    public static Character findCharacterById(int id)
    {
        foreach (Character character in characters)
        {
            if (character.id == id)
            {
                return character;
            }
        }
        return characters[0];
    }

    public static Character getRandomCharacter()
    {
        // The integer overload of Random.Range excludes its maximum, so the index runs from 0 to
        // Count - 1.
        return characters[UnityEngine.Random.Range(0, characters.Count)];
    }

    public static List<Character> getAllCharacter()
    {
        // A new list, so callers can reorder or change it without touching the roster; the
        // Character objects inside are shared, so field edits show everywhere.
        List<Character> chs = new List<Character>();
        foreach (Character character in characters)
        {
            chs.Add(character);
        }
        return chs;
    }
}
