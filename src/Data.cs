/*
 * Reads and writes the player's coins, unlocked characters, chosen character and guide flag in
 * PlayerPrefs under fixed keys. The setters shown save at once. Unlocked ids are kept as a
 * comma-joined string and merged with every cost-0 character on read, so unlockCharacter writes
 * those free ids into the string too.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player data kept in PlayerPrefs.
/// </summary>
public class Data
{
    public static int getCoins()
    {
        // A missing key reads as 0 coins.
        return PlayerPrefs.GetInt("coins", 0);
    }

    /// <summary>
    /// Adds delta (negative to spend), saves, then publishes COIN_UPDATED.
    /// </summary>
    public static void updateCoins(int delta)
    {
        // Read, add and write back: 100 coins with a delta of -30 stores 70.
        PlayerPrefs.SetInt("coins", getCoins() + delta);
        PlayerPrefs.Save();
        EventService.Instance.GetEvent<MessageImp.COIN_UPDATED>().Publish();
    }

    /// <summary>
    /// Stored as a comma list of ids; free (cost 0) characters are always included.
    /// </summary>
    public static List<int> getUnlockedCharacters()
    {
        List<int> ids = new List<int>();
        foreach (Character character in CharacterManager.getAllCharacter())
        {
            if (character.cost == 0)
            {
                ids.Add(character.id);
            }
        }
        // An empty stored string splits into one empty piece, which is skipped; ids already
        // present, free ones included, are not added twice.
        foreach (string s in PlayerPrefs.GetString("unlocked_characters", string.Empty).Split(','))
        {
            if (s != string.Empty && !ids.Contains(int.Parse(s)))
            {
                ids.Add(int.Parse(s));
            }
        }
        return ids;
    }

    public static void unlockCharacter(int id)
    {
        // Free ids come back from getUnlockedCharacters and are written too; e.g. free id 1,
        // stored "4" and unlocking 7 writes "1,4,7".
        List<int> ids = getUnlockedCharacters();
        if (!ids.Contains(id))
        {
            ids.Add(id);
        }
        PlayerPrefs.SetString("unlocked_characters", string.Join(",", ids));
        PlayerPrefs.Save();
    }

    public static int getCharacterPlayer1()
    {
        // When unset, this returns CharacterManager.DEFAULT_CHARACTER_ID.
        return PlayerPrefs.GetInt("character_player1", CharacterManager.DEFAULT_CHARACTER_ID);
    }

    public static void saveCharacterPlayer1(int id)
    {
        PlayerPrefs.SetInt("character_player1", id);
        PlayerPrefs.Save();
    }

    public static bool isUserGuideFinish()
    {
        return PlayerPrefs.GetInt("user_guide_finish", 0) == 1;
    }

    public static void setUserGuideFinish()
    {
        PlayerPrefs.SetInt("user_guide_finish", 1);
        PlayerPrefs.Save();
    }

    public static bool isLastPlayEndless()
    {
        return PlayerPrefs.GetInt("last_play_endless", 0) == 1;
    }
}
