/*
 * Fills the level buttons of one selection page; pageIndex must be set before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPage : MonoBehaviour
{
    public List<Level> levels;

    [HideInInspector]
    public int pageIndex;

    void Start()
    {
        int levelCount = OneLevelMode.getLevelCount();
        int startIndex = pageIndex * LevelSelectController.levelsCountInPage;
        // Example: pageIndex 1, 8 per page and 13 levels give start 8 and end 15, clamped to 12.
        // Slots 0–4 then show levels 8–12 and slots 5–7 are hidden.
        int endIndex = (pageIndex + 1) * LevelSelectController.levelsCountInPage - 1;
        if (endIndex >= levelCount)
        {
            endIndex = levelCount - 1;
        }
        int index = startIndex;
        for (int i = 0; i < LevelSelectController.levelsCountInPage; i++)
        {
            if (index <= endIndex)
            {
                // A level counts as unlocked when its index is at or below the highest unlocked
                // index.
                levels[i].setValue(OneLevelMode.getLevelStar(index), OneLevelMode.getUnlockedLevel() >= index, index);
            }
            else
            {
                levels[i].setUnvisible();
            }
            index++;
        }
    }
}
